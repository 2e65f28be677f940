/*
 * Reads one fixed-width transfer line into an XMLExporter by cutting it at fixed character
 * positions, with a separate layout for each of the versions "001", "002" and "003". TDevCIBImp
 * handles lines that start with a 35-character debit-account prefix. It fills the account fields
 * from that prefix and passes the rest to TDevCIBImpAut.DataRead, which then uses the default
 * version "003" and automata false. Many text fields keep their padding and only some are trimmed.
 * An amount that cannot be parsed raises SourceFileException, and a line shorter than its layout
 * makes Substring or the indexer throw.
 */
using System;
using System.Xml.XPath;

namespace BTXMLKonverter.WIN
{
//=================================================
    //Autmata és ugyanbanki

    public class TDevCIBImpAut
    {
        /// <summary>
        /// Writes the fields of xml in place, on the object the caller holds. An unknown version
        /// falls into the default case and leaves xml untouched. Fields that the chosen layout does
        /// not read keep whatever value they had before.
        /// </summary>
        public static void DataRead(string str, ref XMLExporter xml, string version = "003", bool automata = false)
        {
            switch (version)
            {
                case "001":

                    // The last field of this layout ends at position 459, so a 001 line needs at
                    // least 460 characters.
                    xml.CVallNr = str.Substring(0, 34);
                    xml.Forma = str.Substring(34, 1);
                    xml.BankN = str.Substring(35, 60);
                    xml.BankC = str.Substring(95, 30);
                    xml.Swift = str.Substring(125, 11);
                    xml.BankOrsz = str.Substring(136, 2);
                    xml.CVall = str.Substring(138, 60);
                    xml.CVallC = str.Substring(198, 30);
                    xml.OrszKod = str.Substring(228, 2);

                    // NumberStyles.Number with the invariant culture takes a dot as the decimal
                    // separator and commas as group separators, so "1,234.50" gives 1234.5. The
                    // out argument writes straight into xml.Osszeg.
                    if (!double.TryParse(str.Substring(230, 16).Trim(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out xml.Osszeg))
                        throw new SourceFileException();

                    xml.TerhSzlaDev = str.Substring(246, 3);
                    xml.KotegErteknap = str.Substring(249, 8);

                    // Only the codes 1, 2 and 3 are mapped, and any other character leaves Koltseg
                    // as it was. The TeljNap switch below follows the same rule: only a, b and c
                    // map to "0", "1" and "2".
                    switch (str.Substring(260, 1))
                    {
                        case "1": xml.Koltseg = "SHA"; break;
                        case "2": xml.Koltseg = "OUR"; break;
                        case "3": xml.Koltseg = "BEN"; break;
                    }

                    xml.CTxt = str.Substring(261, 140);

                    switch(str[401])
                    {
                        case 'a': xml.TeljNap = "0"; break;
                        case 'b': xml.TeljNap = "1"; break;
                        case 'c': xml.TeljNap = "2"; break;
                    }

                    xml.Devnem = str.Substring(402, 3).Trim();
                    xml.Ugyintezo = str.Substring(405, 18).Trim();
                    xml.LBSwift = str.Substring(423, 11);
                    xml.LBNev = str.Substring(430, 30);

                    break;

                case "002":
                    // This layout reads up to position 664, so a 002 line needs at least 665
                    // characters. BankAzon is trimmed here but kept padded in 003.
                    xml.CVallNr = str.Substring(0, 34);
                    xml.Forma = str.Substring(34, 1);
                    xml.BankN = str.Substring(35, 60);
                    xml.BankC = str.Substring(95, 60);
                    xml.Swift = str.Substring(155, 11);
                    xml.BankAzon = str.Substring(166, 15).Trim();
                    xml.BankOrsz = str.Substring(181, 2);
                    xml.CVall = str.Substring(183, 60);
                    xml.CVallC = str.Substring(243, 60);
                    xml.OrszKod = str.Substring(303, 2);

                    if (!double.TryParse(str.Substring(305, 16).Trim(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out xml.Osszeg))
                        throw new SourceFileException();
                    xml.Devnem = str.Substring(321, 3);
                    xml.KotegErteknap = str.Substring(324, 8);

                    switch (str.Substring(335, 1))
                    {
                        case "1": xml.Koltseg = "SHA"; break;
                        case "2": xml.Koltseg = "OUR"; break;
                        case "3": xml.Koltseg = "BEN"; break;
                    }

                    xml.CTxt = str.Substring(336, 140);

                    //K09 --> LBNev --> 02/1
                    //K09 --> LBCim --> 02/2
                    xml.LBNev = str.Substring(430, 30);
                    xml.LBCim = str.Substring(460, 30);

                    switch(str[511])
                    {
                        case 'a': xml.TeljNap = "0"; break;
                        case 'b': xml.TeljNap = "1"; break;
                        case 'c': xml.TeljNap = "2"; break;
                    }

                    xml.DevOssz = str.Substring(512, 3).Trim();
                    xml.Ugyintezo = str.Substring(515, 18).Trim();
                    xml.LBSwift = str.Substring(533, 11);
                    xml.LBSzla = str.Substring(544,15);
                    xml.LBCim = str.Substring(589, 30).Trim();
                    xml.UtTipus = str.Substring(629, 1);
                    xml.SwiftM = str[630] == 'I';
                    xml.SMLevel = (str[631] == 'L') || (str[631] == 'M');
                    xml.FaxNr = str.Substring(632, 30);
                    xml.JutSzla = str.Substring(662, 3).Trim();

                    break;

                case "003":

                    // Version 003 reads up to position 893, so the line needs at least 894
                    // characters. When TDevCIBImp calls it, these positions count from character
                    // 35 of the full line.
                    xml.Ugyintezo = str.Substring(0, 35);
                    xml.RogzMod = str.Substring(35, 1);
                    xml.Forma = str.Substring(36, 1);
                    xml.CVallNr = str.Substring(37, 34);
                    xml.OrszKod = str.Substring(71, 2);
                    xml.CVall = str.Substring(73, 70);
                    xml.CVallC = str.Substring(143, 70);
                    xml.Swift = str.Substring(213, 11);
                    xml.BankAzon = str.Substring(224, 15);
                    xml.BankN = str.Substring(239, 70);
                    xml.BankC = str.Substring(309, 70);
                    xml.BankOrsz = str.Substring(379, 2);
                    xml.Koltseg = str.Substring(381, 3);
                    xml.UtTipus = str.Substring(384, 1);
                    xml.LBSwift = str.Substring(385, 11);
                    xml.LBSzla = str.Substring(396, 34);
                    xml.LBNev = str.Substring(430, 70);
                    xml.LBCim = str.Substring(500, 70);
                    xml.Devnem = str.Substring(570, 3).Trim();

                    // Unlike versions 001 and 002, the decimal separator here is a comma, e.g.
                    // "1234,50" gives 1234.5, whatever the UI language is.
                    if (!double.TryParse(str.Substring(573, 21).Trim(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, Static.SourceNumberCulture, out xml.Osszeg))
                        throw new SourceFileException();

                    xml.DevOssz = str.Substring(594, 3);
                    xml.CTxt = str.Substring(597, 140);
                    xml.TeljNap = str.Substring(737, 1).Trim();

                    // The same eight characters go to KotegErteknap for automata input and to
                    // EsedNap otherwise. The other date field is left unchanged.
                    if (automata)
                        xml.KotegErteknap = str.Substring(738, 8);
                    else
                        xml.EsedNap = str.Substring(738, 8);

                    xml.TeljFizIg = str.Substring(748, 2);
                    // In this layout each flag is true only for an uppercase 'Y', whereas version
                    // 002 tests for 'I' and for 'L' or 'M'.
                    xml.SwiftM = str[750] == 'Y';
                    xml.SMLevel = str[751] == 'Y';
                    xml.FaxNr = str.Substring(752, 30);
                    xml.EMail = str.Substring(782, 35);
                    xml.JutSzla = str.Substring(817, 7);
                    xml.OkmAzon = str.Substring(824, 70);

                    break;

                default: break;
            }

        }
    }
    //====================
    public class TDevCIBImp : TDevCIBImpAut
    {
        public static void DataRead(string str, ref XMLExporter xml)
        {

            // Character 0 is the account type and characters 1 to 34 are the account number, which
            // is trimmed. For example, a 929-character line gives the account from its first 35
            // characters and hands the remaining 894 to the 003 layout, which reads Ugyintezo from
            // what was position 35.
            xml.TerhSzlaTip = str.Substring(0, 1);
            xml.TerhSzla = str.Substring(1, 34).Trim();

            // Egyéb mezők -> megegyeznek az automataival
            TDevCIBImpAut.DataRead(str.Substring(35), ref xml);


        }
    }


}
