namespace BTXMLKonverter.WIN
{
    //=============================
    // CIB formátumú bejövő állomány, CIB formátumú ugyanbanki átutaláshoz
    // Fej rekord
    public class TCIBfej
    {

 	    public char C_Rektip{ get; set; } // '0' - rekordazonosító
 	    public string C_CIBnev{ get; set; } // '1' (35) - beküldő intézmény CIB azonosítója
 	    public string C_CIBSznev{ get; set; } // '36' (25) - beküldő intézmény CIB szláláinak neve
 	    public string C_CIBSzszam{ get; set; } // '76' - (8) beküldő intézmény CIB szláinak száma
 	    public string C_DatBead{ get; set; } // '84' - (6)beküldés dátuma (YYMMDD)
 	    public string C_Sorszam{ get; set; } // '348' - (6)

      	/// <summary>
      	/// The line must be at least 354 characters, since the last field ends there; a shorter
      	/// line throws ArgumentOutOfRangeException. Offsets 61–75 and 90–347 are skipped and never
      	/// read.
      	/// </summary>
      	public TCIBfej(string str)
	{
		C_Rektip = str[0];
		C_CIBnev = str.Substring(1, 35);
		C_CIBSznev = str.Substring(36, 25);
		C_CIBSzszam = str.Substring(76,8);
		C_DatBead = str.Substring(84,6);
		C_Sorszam = str.Substring(348,6);
	}
  
    }
}
