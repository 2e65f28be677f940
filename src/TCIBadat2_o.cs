namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Fejadatszallag2 rekord, utalásonkénti adatok
    public class TCIBadat2_o
    {
        char C_Rektip;       // - '1'
        char C_Mozgas;       // - '3';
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
        public char C_Aut;	// - azonnali utalás (DHS) (z, 1)
        public char C_Liberos;	// - SWIFT-ből: tetszőlős-e a választás
        public string C_Engsz;	// - engedélyszám (SWIFT)(z, 15))
        public string C_Jogcim;	// - utaláshoz használt jogcímkód (SWIFT) (z, 4) ne használjuk
        public string C_CTxt1;	// - közlemény 1(SWIFT) (a/z, -)
        public string C_CTxt2;	// - közlemény 2(SWIFT) (a/z, -)
        public string C_CTxt3;	// - Közlemény 2 (CIB)
        public string C_CIBkozl1;	// - CIB belföldi közlemény (1)(CIB)
        public string C_CIBkozl2;	// - CIB belföldi közlemény (2)(CIB)
        public string C_Bizszam;	// - (SWIFT) (9)
        public string C_Sorszam;	// - sorszám (CIB) (z, 4)

        /// <summary>
        /// Needs at least 360 characters. C_Rektip and C_Mozgas are private, so they are parsed but
        /// cannot be reached from outside.
        /// </summary>
        public TCIBadat2_o(string str)
        {
            C_Rektip = str[0];
	        C_Mozgas= str[1];                       	
	        C_LBSwift= str.Substring(2,11);
	        C_LBSzla= str.Substring(13,30);
	        C_LBNev= str.Substring(43,30);
	        C_LBCim= str.Substring(73,30);
	        // Amounts stay raw 15-character strings. The decimal-place count is kept apart in
	        // C_DevTiz2 and C_DevTiz1 and is not applied here.
	        C_D2Osszeg= str.Substring(103,15);
	        C_Devnem2= str.Substring(118,3);
	        C_DevTiz2= str[121];
	        C_D1Osszeg= str.Substring(122,15);
	        C_DevNem1= str.Substring(137,3);
	        C_DevTiz1= str[140];
	        C_Aut= str[141];
	        C_Liberos= str[142];
	        C_Engsz= str.Substring(143,15);
	        C_Jogcim= str.Substring(158,4);
	        C_CTxt1= str.Substring(162,35);
	        C_CTxt2= str.Substring(197,35);
	        C_CTxt3= str.Substring(232,35);
	        C_CIBkozl1= str.Substring(267,30);
	        C_CIBkozl2= str.Substring(297,28);
	        C_Bizszam= str.Substring(325,9);
	        // The sequence number is read at 354, as in the other records; 334–353 are skipped.
	        C_Sorszam= str.Substring(354,6);
        }
    }
}
