namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Fejadatszallag1 rekord, utalásonkénti adatok
    public class TCIBadat1_o
    {

        public char C_Rektip { get; set; }// - '1'
        public char C_Mozgas { get; set; }// - '3';
        public string C_TerhSz13 { get; set; }	// - terhelendő számla száma (CIB) (a/z, -)
        public string C_RogzDat { get; set; }// - a banki rögzítés dátuma YYMMDD formátumban (fix 6 hosszban)
        public string C_UgyInt { get; set; }	// - ügyfél hivatkozása id számláló (10), terhelt számlaszáma, bank BIC, YYMMDD
        public string C_CVallNr { get; set; }// - Kedv Szla/IBAN (a/z, -)
        public string C_CVall1 { get; set; }// - Kedv.-n1 (a/z, -)	
        public string C_CVall2 { get; set; }// - Kedv.-n2 (a/z, -)
        public string C_CVallC1 { get; set; }// - Kedv.-r1 (a/z, -)
        public string C_CVallC2 { get; set; }// - Kedv.-r2 (a/z, -)
        public string C_Swift { get; set; }// - Bank BIC (a/z, -)
        public string C_BankAzon { get; set; }// - (bankszámlaszám!) (z, 9)
        public string C_BankN1 { get; set; }// - Bank neve 1 (a/z, -)
        public string C_BankN2 { get; set; }// - Bank neve 2 (a/z, -)
        public string C_BankC1 { get; set; }// - bank címe 1 (a/z, -) 
        public string C_BankC2 { get; set; }// - bank címe 2 (a/z, -)
        public char C_UtMod { get; set; }// - utalás módja (z, 1)(CIB)
        public char C_KulfJut { get; set; }// - Külföldi BROK -ra jutalékot kell adni (z, 1)
        public char C_CIBJut { get; set; }// - BROK CIB-re jutalékot kell adni (z, 1)
        public char C_CIBKolts { get; set; }// - BROK CIB költség (z, 1)
        public char C_Fizig { get; set; }// - fizetési idő (z, 1)
        public char C_UtTipus { get; set; }	// - utalás típusa (CIB)(z, 1)
        public char C_Sorszam { get; set; }// - sorszám

        /// <summary>
        /// Needs at least 355 characters, because str[354] is read. Fields are taken at fixed
        /// offsets and are not trimmed, so the values keep their padding.
        /// </summary>
        public TCIBadat1_o(string str)
        {
            C_Rektip = str[0];
            C_Mozgas = str[1];
            C_TerhSz13 = str.Substring(2, 13);
            C_RogzDat = str.Substring(15, 6);
	        // From offset 21 the fields run back to back in 30-character slots, except C_Swift
	        // (11) and C_BankAzon (15), so a width change moves every later offset.
	        C_UgyInt= str.Substring(21,30);
	        C_CVallNr= str.Substring(51,30);
	        C_CVall1= str.Substring(81,30);
	        C_CVall2= str.Substring(111,30);
	        C_CVallC1= str.Substring(141,30);
	        C_CVallC2= str.Substring(171,30);
	        C_Swift= str.Substring(201,11);
	        C_BankAzon= str.Substring(212,15);
	        C_BankN1= str.Substring(227,30);
	        C_BankN2= str.Substring(257,30);
	        C_BankC1= str.Substring(287,30);
	        C_BankC2= str.Substring(317,30);
	        C_UtMod= str[347];
	        C_KulfJut= str[348];
	        C_CIBJut= str[349];
	        C_CIBKolts= str[350];
	        C_Fizig= str[351];
	        C_UtTipus= str[352];
	        // Offset 353 is skipped. Only the single character at 354 is kept, although the
	        // property is a char and not a multi-digit field.
	        C_Sorszam= str[354];

        }

    }
}
