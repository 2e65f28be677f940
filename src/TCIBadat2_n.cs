namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Fejadatszallag2 rekord, nemzetköziekhez
    public class TCIBadat2_n
    {
        public char C_Rektip; // - '1'
        public char C_Mozgas; // - '3';
        public string C_LBSwift;	// - lebonyolító bank BIC-je (a/z, -)
        public string C_LBSzla;	// - lebonyolító bank számlaszáma (a/z, -)
        public string C_LBNev;	// - lebonyolító bank neve (a/z, -)
        public string C_LBCim;	// - lebonyolító bank címe (a/z, -)
        public string C_D2Osszeg;	// - ellenértékigészítés összege (a/z, -)
        public string C_Devnem2;	// - ellenértékigényítés devizaneme (z, 3)
        public char C_DevTiz2;	// - pénznem tizedes
        public string C_D1Osszeg;	// - terhelés összege higa számban (a/z, -)
        public string C_DevNem1;	// - terhelés pénzneme (z, 3)
        public char C_DevTiz1;	// - pénznem tizedes
        public string C_Jutszla;	// - jutalák számla devizaneme (ISO 3A kód)
        public string C_BankOrsz;	// - kedv.bank országa (ISO 2A kód)
        public string C_OrszSaj;	// - Kedveltségi Ország IXX(2,Kötelező megadni)
        public string C_Jogcim;	// - devizaküldeményhez használt jogcímkód (SWIFT)(z, 3)
        public string C_OrszCel;	// - transzakció célországa (ISO 2A kód)(z, 2)
        public string C_CTxt1;	// - közlemény 1(SWIFT) (a/z, -)
        public string C_CTxt2;	// - közlemény 2(SWIFT) (a/z, -)
        public string C_CTxt3;	// - Közlemény 2 (CIB)
        public string C_CIBkozl1;	// - CIB belföldi közlemény (1)(CIB)
        public string C_CIBkozl2;	// - CIB belföldi közlemény (2)(CIB)
        public string C_Bizszam;	// - (SWIFT) (9)
        public string C_Sorszam;	// - sorszám (CIB)

        /// <summary>
        /// Needs at least 360 characters, because C_Sorszam ends at 360. Offsets 141–145, 158–161
        /// and 334–353 are skipped.
        /// </summary>
        public TCIBadat2_n(string str)
        {
            C_Rektip = str[0];
	        C_Mozgas= str[1];
	        C_LBSwift= str.Substring(2,11);
	        C_LBSzla= str.Substring(13,30);
	        C_LBNev= str.Substring(43,30);
	        C_LBCim= str.Substring(73,30);
	        C_D2Osszeg= str.Substring(103,15);
	        C_Devnem2= str.Substring(118,3);
	        C_DevTiz2= str[121];
	        C_D1Osszeg= str.Substring(122,15);
	        C_DevNem1= str.Substring(137,3);
	        C_DevTiz1= str[140];
	        // Up to offset 140 this matches the domestic record. From 146 the country and
	        // reason-code fields replace the instant-transfer and permit fields.
	        C_Jutszla= str.Substring(146,3);
	        C_BankOrsz= str.Substring(149,2);
	        C_OrszSaj= str.Substring(151,2);
	        C_Jogcim= str.Substring(153,3);
	        C_OrszCel= str.Substring(156,2);
	        C_CTxt1= str.Substring(162,35);
	        C_CTxt2= str.Substring(197,35);
	        C_CTxt3= str.Substring(232,35);
	        C_CIBkozl1= str.Substring(267,30);
	        C_CIBkozl2= str.Substring(297,28);
	        C_Bizszam= str.Substring(325,9);
	        C_Sorszam= str.Substring(354,6);
        }
    }
}
