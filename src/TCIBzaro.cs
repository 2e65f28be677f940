namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Záró rekord
    public class TCIBzaro
    {
        public char C_Rektip;    // - '8'
        public string C_TSzam;	// - tételek számát (a/z, 4)
        public string C_Osszeg;	// - összeg (a/z, 18)
        public string C_Sorszam;	// - sorszám   (210)

        /// <summary>
        /// Needs at least 360 characters. The item count and the total stay untrimmed strings and
        /// are not checked against the items.
        /// </summary>
        public TCIBzaro(string str)
        {
            C_Rektip = str[0];
            C_TSzam = str.Substring(1,4);
            C_Osszeg = str.Substring(5,18);
	        C_Sorszam = str.Substring(354, 6);
        }
    }
}
