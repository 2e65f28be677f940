namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Fejadatszallag1 rekord, nemzetköziekhez
    public class TCIBadat1_n
    {
        public char C_Rektip; // - '1'
        public char C_Mozgas; // - '3';
        public string C_TerhSz13;	// - terhelendő számla száma (CIB) (a/z, -)
        public char C_RogzDat; // - a banki rögzítés dátumának napja(1-31)
        public char C_Forma;	// - számlaszám/IBAN formátuma: S = számlaszám, I = IBAN (a-Z, -) 
        public string C_UgyInt;	// - ügyfél hivatkozása id számláló (10), terhelt számlaszáma, bank BIC, YYMMDD
        public string C_CVallNr;	// - Kedv Szla/IBAN (a/z, -)
        public string C_CVall1;	// - Kedv.-n1 (a/z, -)	
        public string C_CVall2;	// - Kedv.-n2 (a/z, -)
        public string C_CVallC1;	// - Kedv.-r1 (a/z, -)
        public string C_CVallC2;	// - Kedv.-r2 (a/z, -)
        public string C_Swift;	// - Bank BIC (a/z, -)
        public string C_BankAzon;	// - Bank Azonosító (Clearing code) (a/z, -)
        public string C_BankN1;	// - Bank neve 1 (a/z, -)
        public string C_BankN2;	// - Bank neve 2 (a/z, -)
        public string C_BankC1;	// - bank címe 1 (a/z, -) 
        public string C_BankC2;	// - bank címe 2 (a/z, -)
        public char C_UtMod;	// - utalás módja (CIB)(z, 1)
        public char C_KulfJut;	// - Külföldi BROK -ra jutalékot kell adni (z, 1)
        public char C_CIBJut;	// - BROK CIB-re jutalékot kell adni (z, 1)
        public char C_CIBKolts;	// - BROK CIB költség (z, 1)
        public char C_Fizig;	// - fizetési idő (z, 1)
        public char C_UtTipus;	// - utalás típusa (CIB)(z, 1)
        public string C_Sorszam;	// - sorszám (z, 4)

        /// <summary>
        /// Needs at least 353 characters. Unlike the domestic layout, the booking date here is a
        /// single character at 15 and the format flag sits at 16, so the following fields start 4
        /// positions earlier.
        /// </summary>
        public TCIBadat1_n(string str)
        {
            C_Rektip = str[0];
            C_Mozgas = str[1];
            C_TerhSz13 = str.Substring(2,13);
            C_RogzDat = str[15];
	        C_Forma= str[16];
	        C_UgyInt= str.Substring(17,30);
	        // The account field is 34 wide here instead of 30, so that it ends at 81 and the
	        // layout lines up with the domestic record again from C_CVall1 on.
	        C_CVallNr= str.Substring(47,34);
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
	        // No C_Sorszam is read, so that field stays null.
	        C_UtTipus= str[352];
        }
    }
}
