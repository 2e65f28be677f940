namespace BTXMLKonverter.WIN
{
//=============================
// CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
// Fejadatszallag3 rekord, nemzetköziekhez
    public struct TCIBadat3_n
    {
	    public char C_Rektip; // - '1'
        public char C_Mozgas; // - '3';
        public char C_SwiftM;	// - komplett SWIFT mt103 üzenet (z, 1)(M)
        public char C_ErtMod;	// - értékelés módja (z, 1)
        public string C_FaxNr;	// - fax száma (SWIFT) (a/z, 30)
        public string C_AkrAz;	// - rövidített akkreditív azonosító (z, 10)
        public string C_GarAz;	// - garancia azonosítószáma (z, 20)
        public string C_CTxt4;	// - Közlemény SWIFT (a/z, 35)
        public string C_Sorszam;	// - sorszám (CIB) (210)

        /// <summary>
        /// As a struct this is copied on assignment. The line must be at least 360 characters;
        /// offsets 99–353 are ignored.
        /// </summary>
        public TCIBadat3_n(string str)
        {
            C_Rektip = str[0];
            C_Mozgas = str[1];
            C_SwiftM = str[2];
            C_ErtMod = str[3];
            C_FaxNr = str.Substring(4,30);
            C_AkrAz = str.Substring(34,10);
            C_GarAz = str.Substring(44,20);
            C_CTxt4 = str.Substring(64,35);
            C_Sorszam = str.Substring(354, 6);
        }
    }
}
