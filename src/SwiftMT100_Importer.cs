/*
 * Holds fixed-position readers for TIEBAdat lines and for an Automata header, along with a data
 * class for SWIFT MT100 fields. TIEBAdat.DataRead cuts one line into an XMLExporter. TIEBAdatA and
 * TIEBAdatS run it first and then add a three-character country code, each from a different
 * position. AutomataFej splits a header line into trimmed strings in its constructor. SwiftMT100
 * keeps a static table from field tags to one-character codes, and its other members are plain
 * string properties.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;

namespace BTXMLKonverter.WIN
{
    //======================================
    //Swift MT 100 pl. Autópályáktól
    public class SwiftMT100
    {
        /// <summary>
        /// Runs once before the type is first used. Each of the 13 tags gets a distinct code, '0'
        /// to '9' and then 'A' to 'C', in the order they are added.
        /// </summary>
        static SwiftMT100()
        {
            MezoNevek = new Dictionary<string, char>();
            MezoNevek.Add("20", '0');
            MezoNevek.Add("32A", '1');
            MezoNevek.Add("50", '2');
            MezoNevek.Add("52A", '3');
            MezoNevek.Add("52D", '4');
            MezoNevek.Add("53A", '5');
            MezoNevek.Add("53D", '6');
            MezoNevek.Add("57A", '7');
            MezoNevek.Add("57D", '8');
            MezoNevek.Add("59", '9');
            MezoNevek.Add("70", 'A');
            MezoNevek.Add("71A", 'B');
            MezoNevek.Add("72", 'C');
        }

        public static Dictionary<string, char> MezoNevek { get; private set; }

        public string VegrehajtIdo { get; set; }
        public string Deviza { get; set; }
        public string Osszeg { get; set; }
        public string Megbizo { get; set; }
        public string MegbizoBankPrefixSzamlaszam { get; set; }
        public string Swift { get; set; }
        public string MegbizoBankNevCim { get; set; }
        public string TerhSzla { get; set; }
        public string Jutalek { get; set; }
        public string LevBankSwift { get; set; }
        public string LevBankNev { get; set; }
        public string LevBankCim { get; set; }
        public string LevBankSzla { get; set; }
        public string KedvSzla { get; set; }
        public string KedvNev { get; set; }
        public string KedvCim { get; set; }
        public string KedvOrszag { get; set; }
        public string BankNev { get; set; }
        public string BankCim { get; set; }
        public string OrszagKod { get; set; }
        public string Kozl { get; set; }

    }

//============================================
    public class TIEBAdat
    {
        public static void DataRead(string str, ref XMLExporter xml)
        {
          xml.TerhSzla = str.Substring(6,15);
          // Characters 23 and 26 are skipped, and the century prefix is always 20. For example,
          // "24x03x15" at positions 21 to 28 becomes "20240315".
          xml.EsedNap = "20" + str.Substring(21,2) + str.Substring(24,2) + str.Substring(27,2);
          // Commas are removed first and then dots become commas, so "1,234.50" becomes "1234,50".
          // It is parsed with the fixed culture whose decimal separator is a comma.
          if (!double.TryParse(str.Substring(81, 20).Trim().Replace(",", "").Replace('.', ','), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, Static.SourceNumberCulture, out xml.Osszeg))
              throw new SourceFileException();
          xml.DevOssz = str.Substring(75,3);
          xml.Devnem = str.Substring(78,3);
          // This index needs at least 574 characters. Lowercase and uppercase codes are treated
          // alike, and any other character also gives SHA, so Koltseg is always set.
          switch(str[573])
          {
              case 'K':
              case 'k':
                  xml.Koltseg = "SHA"; break; 
              case 'M':
              case 'm':
                  xml.Koltseg = "OUR"; break;
              default:
                  xml.Koltseg = "SHA"; break;
          }
          // Swift takes 16 characters, from 417 to 432, and the fields after it are read out of
          // position order. BankN and CVallC are trimmed, while CVall and CVallNr are not.
          xml.Swift = str.Substring(417, 16);

            xml.BankN = str.Substring(277, 140).Trim();
            xml.CVall = str.Substring(102,70);
            xml.CVallC = str.Substring(172,70).Trim();
            xml.CVallNr = str.Substring(242,35);
            xml.CTxt = str.Substring(433,140);

        }
    }
//====================
    public class TIEBAdatA
    {
        public static void DataRead(string str, ref XMLExporter xml)
        {
            TIEBAdat.DataRead(str,ref xml);
            // This runs after the shared reader, so OrszKod is written last. The line needs at
            // least 774 characters.
            xml.OrszKod = str.Substring(771,3);
        }
    }
//====================
    public class TIEBAdatS
    {
        public static void DataRead(string str, ref XMLExporter xml)
        {
            TIEBAdat.DataRead(str, ref xml);
            // This works like TIEBAdatA, but the country code starts at 841, so at least 844
            // characters are needed.
            xml.OrszKod = str.Substring(841, 3);
        }
    }

    //============================
    //Automata
    public class AutomataFej
    {
        /// <summary>
        /// Reads positions 0 to 81 and trims each value, so a header shorter than 82 characters
        /// makes Substring throw. The ranges do not overlap, so the order of the assignments has no
        /// effect.
        /// </summary>
        public AutomataFej(string str)
        {
            TranzTip = str.Substring(0, 6).Trim();
            MegbizoSzlaSzam = str.Substring(6, 24).Trim();
            KotegAzonosito = str.Substring(72, 10).Trim();

            MegbizoNev = str.Substring(30, 27).Trim();
            MegbizoOrszagKod = str.Substring(57, 2).Trim();
            TetelSzam = str.Substring(59, 10).Trim();
            Verzio = str.Substring(69, 3).Trim();
        }

        public string TranzTip { get; set; }

        public string MegbizoSzlaSzam { get; set; }

        public string MegbizoNev { get; set; }

        public string MegbizoOrszagKod { get; set; }

        public string TetelSzam { get; set; }

        public string Verzio { get; set; }

        public string KotegAzonosito { get; set; }
    }

}
