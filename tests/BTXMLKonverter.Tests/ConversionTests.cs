/*
 * xUnit tests that write source files in code page 1250, convert them through the Conversion
 * helpers for each Tipus, and read fields of the pain.001 XML that is written. Line places each
 * value at a fixed offset in a line of spaces, so the tuples below give the field layout of each
 * format. Values and Attributes follow an element path whose first name may stand at any depth.
 * ConversionErrors covers each failing ConvertResult except SourceFileCannotBeDeletedError.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static BTXMLKonverter.WIN.Tests.Conversion;

namespace BTXMLKonverter.WIN.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// English, whose number format differs from the files'. The amounts must not follow it.
        /// </summary>
        private const string Lang = "en-US";

        /// <summary>
        /// A 360-character header with record type 1 at offset 0 and the date 240315 at offset 84.
        /// Every item takes that date as DateOfMaturity, 2024-03-15.
        /// </summary>
        private static readonly string CibHeader = Line(360, (0, "1"), (84, "240315"));
        /// <summary>
        /// The end record. ConversionErrors shows that a file without it fails with
        /// SourceFileError.
        /// </summary>
        private static readonly string CibEnd = Line(360, (0, "9"));

        /// <summary>
        /// One old-layout item spans two "13" lines. The first holds the debit account at 2, the
        /// creditor account at 51, the name at 81, the BIC at 201 and two flag letters at 348. The
        /// second holds the amount at 103, the currency at 118, a digit at 121 and the remittance
        /// text at 162. 000000000012345 with 2 at 121 comes out as 123.45.
        /// </summary>
        private static readonly string[] CibOldItem =
        {
            Line(360, (0, "13"), (2, "1070002412345"), (51, "HU12345678"), (81, "FIRST BENEFICIARY"), (201, "DEUTDEFFXXX"), (348, "II")),
            Line(360, (0, "13"), (103, "000000000012345"), (118, "EUR"), (121, "2"), (162, "INVOICE 1"))
        };

        /// <summary>
        /// Runs once per culture against the same expected XML, so no output may depend on the
        /// culture.
        /// </summary>
        [Theory]
        [InlineData("hu-HU")]
        [InlineData(Lang)]
        public void CibOldLayout(string lang)
        {
            var doc = ConvertToXml(Tipus.CIB, lang,
                CibHeader,
                CibOldItem[0],
                CibOldItem[1],
                Line(360, (0, "13"), (2, "1070002412345"), (81, "SECOND BENEFICIARY"), (348, "NN")),
                Line(360, (0, "13"), (103, "000000000100000"), (118, "HUF"), (121, "2")),
                CibEnd);

            // Two items of two lines each give two transactions.
            Assert.Equal(new[] { "2" }, doc.Values("GrpHdr", "NbOfTxs"));
            // Both items carry the same account at offset 2, and it appears once.
            Assert.Equal(new[] { "1070002412345" }, doc.Values("DbtrAcct", "Id", "Othr", "Id"));
            // 000000000100000 with 2 gives 1000, with no trailing zeros and a point as the
            // separator under either culture.
            Assert.Equal(new[] { "123.45", "1000" }, doc.Values("InstdAmt"));
            Assert.Equal(new[] { "EUR", "HUF" }, doc.Attributes("Ccy", "InstdAmt"));
            Assert.Equal(new[] { "FIRST BENEFICIARY", "SECOND BENEFICIARY" }, doc.Values("Cdtr", "Nm"));
            Assert.Equal(new[] { "2024-03-15", "2024-03-15" }, doc.Values("DateOfMaturity"));
            // KulfJut and CIBJut 'I' give DEB, both 'N' give CRE.
            Assert.Equal(new[] { "DEBT", "CRED" }, doc.Values("ChrgBr"));
            // Only the first item has a BIC at 201, so there is one BIC element. The remittance
            // text below works the same way.
            Assert.Equal(new[] { "DEUTDEFFXXX" }, doc.Values("CdtrAgt", "FinInstnId", "BIC"));
            Assert.Equal(new[] { "INVOICE 1" }, doc.Values("Ustrd"));

            // A batch of items without a debit account is closed when the next account starts.
            doc = ConvertToXml(Tipus.CIB, lang,
                CibHeader,
                Line(360, (0, "13"), (81, "NO ACCOUNT")),
                Line(360, (0, "13"), (103, "000000000000100"), (118, "HUF"), (121, "2")),
                CibOldItem[0],
                CibOldItem[1],
                CibEnd);
            // 000000000000100 with 2 gives the first batch's control sum of 1, and the second
            // batch sums to 123.45.
            Assert.Equal(new[] { "1", "1" }, doc.Values("PmtInf", "NbOfTxs"));
            Assert.Equal(new[] { "1", "123.45" }, doc.Values("PmtInf", "CtrlSum"));
        }

        [Fact]
        public void CibNewLayout()
        {
            // In the new layout an item is two "D3" lines closed by a "D3I" line. The second line
            // holds a currency at 118, the amount at 122, another currency at 137, its digit at
            // 140 and a country at 149.
            var doc = ConvertToXml(Tipus.CIB, Lang,
                CibHeader,
                Line(360, (0, "D3"), (2, "1070002412345"), (16, "I"), (47, "DE89370400440532013000"), (81, "BENEFICIARY"), (348, "NSAA")),
                Line(360, (0, "D3"), (118, "EUR"), (122, "000000000050000"), (137, "USD"), (140, "2"), (149, "DE")),
                Line(360, (0, "D3I")),
                CibEnd);

            // 000000000050000 with 2 gives 500. It goes into EqvtAmt with USD from offset 137,
            // while EUR from offset 118 becomes CcyOfTrf.
            Assert.Equal(new[] { "500" }, doc.Values("EqvtAmt", "Amt"));
            Assert.Equal(new[] { "USD" }, doc.Attributes("Ccy", "EqvtAmt", "Amt"));
            Assert.Equal(new[] { "EUR" }, doc.Values("CcyOfTrf"));
            // Here the account at 47 goes into an IBAN element, while the MT100 test expects its
            // account under Othr Id.
            Assert.Equal(new[] { "DE89370400440532013000" }, doc.Values("CdtrAcct", "Id", "IBAN"));
            // Only offset 149 carries a country, yet two Ctry elements hold it.
            Assert.Equal(new[] { "DE", "DE" }, doc.Values("Ctry"));
            Assert.Equal(new[] { "EN" }, doc.Values("RmtLctnLang"));
            Assert.Equal(new[] { "SWFT" }, doc.Values("RmtLctnMtd"));
        }

        /// <summary>
        /// Each 1063-character line is one item: the debit account, then the layout 003 fields.
        /// </summary>
        [Fact]
        public void CibDevizaLayout()
        {
            // One 1063-character line makes one item: account type G at 0, the account at 1, the
            // amount 1234,50 with a decimal comma at 608, and the date 20240315 at 773.
            var doc = ConvertToXml(Tipus.CIB, Lang,
                Line(1063, (0, "G"), (1, "10700024-12345678"), (71, "I"), (72, "HU42117730161111101800000000"), (106, "HU"), (108, "KEDVEZMÉNYEZETT KFT"),
                    (416, "OUR"), (605, "HUF"), (608, "1234,50"), (773, "20240315")));

            Assert.Equal(new[] { "10700024-12345678" }, doc.Values("DbtrAcct", "Id", "Othr", "Id"));
            Assert.Equal(new[] { "G" }, doc.Values("DbtrAcct", "Tp", "Prtry"));
            // The decimal comma is read even under en-US: 1234,50 gives 1234.5.
            Assert.Equal(new[] { "1234.5" }, doc.Values("InstdAmt"));
            // The accented name written in code page 1250 comes back unchanged, so the bytes are
            // decoded with the chosen code page.
            Assert.Equal(new[] { "KEDVEZMÉNYEZETT KFT" }, doc.Values("Cdtr", "Nm"));
            Assert.Equal(new[] { "HU42117730161111101800000000" }, doc.Values("CdtrAcct", "Id", "IBAN"));
            Assert.Equal(new[] { "2024-03-15" }, doc.Values("DateOfMaturity"));
            // OUR at offset 416 gives DEBT.
            Assert.Equal(new[] { "DEBT" }, doc.Values("ChrgBr"));
        }

        [Fact]
        public void Mt100()
        {
            // Each :20: line starts a transaction. The lines after :59:'s account are the name and
            // then address lines. The second transaction has no :50:, :57A:, :70: or :72:, so
            // those elements appear once.
            var doc = ConvertToXml(Tipus.MT100, Lang,
                ":20:REF1",
                ":32A:240315EUR1000,50",
                ":50:ORDERING PARTY",
                ":52A:/C/10700024-12345678",
                ":57A:DEUT DE FF",
                ":59:/DE89370400440532013000",
                "MUSTER GMBH",
                "HAUPTSTRASSE 1",
                "10115 BERLIN",
                ":70:INVOICE 1",
                ":71A:OUR",
                ":72:DE - GERMANY",
                ":20:REF2",
                ":32A:240316EUR250,00",
                ":52A:/C/10700024-12345678",
                ":59:/AT611904300234573201",
                "BEISPIEL AG",
                ":71A:SHA");

            Assert.Equal(new[] { "2" }, doc.Values("GrpHdr", "NbOfTxs"));
            Assert.Equal(new[] { "10700024-12345678" }, doc.Values("DbtrAcct", "Id", "Othr", "Id"));
            // :32A: holds the date, currency and amount together: 240315EUR1000,50 gives
            // 2024-03-15, EUR and 1000.5, and 250,00 gives 250.
            Assert.Equal(new[] { "2024-03-15", "2024-03-16" }, doc.Values("DateOfMaturity"));
            Assert.Equal(new[] { "1000.5", "250" }, doc.Values("InstdAmt"));
            Assert.Equal(new[] { "EUR", "EUR" }, doc.Attributes("Ccy", "InstdAmt"));
            Assert.Equal(new[] { "MUSTER GMBH", "BEISPIEL AG" }, doc.Values("Cdtr", "Nm"));
            // The account after the slash in :59: goes into Othr Id, not IBAN.
            Assert.Equal(new[] { "DE89370400440532013000", "AT611904300234573201" }, doc.Values("CdtrAcct", "Id", "Othr", "Id"));
            // The spaces of "DEUT DE FF" are removed.
            Assert.Equal(new[] { "DEUTDEFF" }, doc.Values("CdtrAgt", "FinInstnId", "BIC"));
            // Both the creditor agent's and the creditor's country take the code of :72:.
            Assert.Equal(new[] { "DE", "DE" }, doc.Values("Ctry"));
            // The two lines after MUSTER GMBH are joined with one space.
            Assert.Equal(new[] { "HAUPTSTRASSE 1 10115 BERLIN" }, doc.Values("Cdtr", "PstlAdr", "AdrLine"));
            // OUR gives DEBT and SHA gives SHAR.
            Assert.Equal(new[] { "DEBT", "SHAR" }, doc.Values("ChrgBr"));
            Assert.Equal(new[] { "INVOICE 1" }, doc.Values("Ustrd"));
        }

        [Fact]
        public void Ieb()
        {
            // IebLine adds the fields both items share. The two types differ in line length and in
            // where the country stands: 771 in the 786-character I002 line, 841 in the
            // 856-character I003 line. 1,234.50, with a thousands comma, gives 1234.5.
            var doc = ConvertToXml(Tipus.IEB, Lang,
                IebLine(786, (2, "I002"), (81, "1,234.50"), (573, "M"), (771, "DE")),
                IebLine(856, (2, "I003"), (81, "99.90"), (841, "AT")));

            Assert.Equal(new[] { "2" }, doc.Values("GrpHdr", "NbOfTxs"));
            Assert.Equal(new[] { "1234.5", "99.9" }, doc.Values("InstdAmt"));
            Assert.Equal(new[] { "107000241234567" }, doc.Values("DbtrAcct", "Id", "Othr", "Id"));
            // The shared date 24.05.31 at offset 21 gives 2024-05-31.
            Assert.Equal(new[] { "2024-05-31", "2024-05-31" }, doc.Values("DateOfMaturity"));
            // The Ä of the shared name survives the code page 1250 round trip.
            Assert.Equal(new[] { "EMPFÄNGER GMBH", "EMPFÄNGER GMBH" }, doc.Values("Cdtr", "Nm"));
            Assert.Equal(new[] { "DEBT", "SHAR" }, doc.Values("ChrgBr"));
            Assert.Equal(new[] { "DE", "AT" }, doc.Values("Cdtr", "PstlAdr", "Ctry"));
        }

        /// <summary>
        /// Layout 003: the header's version picks the item layout.
        /// </summary>
        [Fact]
        public void Automata()
        {
            var header = AutomataHeader;
            // The file ends in a blank line, which must add no item.
            var importFile = Source(header, AutomataItem("KEDVEZMÉNYEZETT EGY", "1234,50"), AutomataItem("KEDVEZMÉNYEZETT KETTŐ", "10"), "");
            var exportFile = Path.ChangeExtension(importFile, ".xml");

            // Run is called directly rather than through ConvertToXml, because the raw file is
            // checked before the XML is parsed.
            Assert.Equal(ConvertResult.Success, Run(importFile, exportFile, Tipus.Automata, Lang));

            // The header stands in front of the XML, with position 71 set to '4'.
            Assert.StartsWith(header.Remove(71, 1).Insert(71, "4") + "\r\n", File.ReadAllText(exportFile, Encoding.GetEncoding(1250)));
            // ReadXml starts at the first '<', past the header line.
            var doc = ReadXml(exportFile);
            // MsgId is the batch id at offset 72 of the header, and PmtInfId appends 1 to it.
            Assert.Equal(new[] { "KOTEG00001" }, doc.Values("GrpHdr", "MsgId"));
            Assert.Equal(new[] { "KOTEG000011" }, doc.Values("PmtInfId"));
            // The date 20240320 at offset 738 of the items gives ReqdExctnDt.
            Assert.Equal(new[] { "2024-03-20" }, doc.Values("ReqdExctnDt"));
            Assert.Equal(new[] { "10700024-12345678" }, doc.Values("DbtrAcct", "Id", "Othr", "Id"));
            // Items are numbered from 1 in file order.
            Assert.Equal(new[] { "1", "2" }, doc.Values("InstrId"));
            Assert.Equal(new[] { "1234.5", "10" }, doc.Values("InstdAmt"));
            Assert.Equal(new[] { "KEDVEZMÉNYEZETT EGY", "KEDVEZMÉNYEZETT KETTŐ" }, doc.Values("Cdtr", "Nm"));
            // The SHA at offset 381 of each item comes out as SLEV.
            Assert.Equal(new[] { "SLEV", "SLEV" }, doc.Values("ChrgBr"));
        }

        /// <summary>
        /// The version 003 stands at offset 69. Offset 71 is its last digit, so the output header
        /// shows 004.
        /// </summary>
        private static readonly string AutomataHeader =
            Line(82, (0, "AUTOM"), (6, "10700024-12345678"), (30, "MEGBÍZÓ KFT"), (57, "HU"), (59, "0000000002"), (69, "003"), (72, "KOTEG00001"));

        private static string AutomataItem(string name, string amount)
        {
            // Each item is 894 characters, with the name at 73 and the amount, written with a
            // decimal comma, at 573.
            return Line(894, (0, "UGYINTEZO"), (35, "S"), (36, "I"), (37, "HU42117730161111101800000000"), (71, "HU"), (73, name),
                (381, "SHA"), (570, "HUF"), (573, amount), (738, "20240320"));
        }

        /// <summary>
        /// Unreadable source, unwritable destination and faulty sources.
        /// </summary>
        [Fact]
        public void ConversionErrors()
        {
            var folder = NewFolder();
            // A source that does not exist gives SourceFileCannotBeOpenedError.
            Assert.Equal(ConvertResult.SourceFileCannotBeOpenedError, Run(Path.Combine(folder, "missing.txt"), Path.Combine(folder, "out.xml"), Tipus.CIB));

            // A destination in a folder that does not exist.
            var unwritable = Path.Combine(folder, "missing", "out.xml");
            // Each layout gets a valid source, so the missing folder is the only fault, and every
            // layout must report it with the same result.
            var valid = Source(CibHeader, CibOldItem[0], CibOldItem[1], CibEnd);
            Assert.Equal(ConvertResult.DestinationFileCannotBeOpenedError, Run(valid, unwritable, Tipus.CIB));
            var validMt100 = Source(":20:REF1", ":32A:240315EUR1000,50", ":52A:/C/10700024-12345678", ":59:/DE89370400440532013000", "MUSTER GMBH", ":71A:OUR");
            Assert.Equal(ConvertResult.DestinationFileCannotBeOpenedError, Run(validMt100, unwritable, Tipus.MT100));
            var validIeb = Source(IebLine(786, (2, "I002"), (81, "99.90")));
            Assert.Equal(ConvertResult.DestinationFileCannotBeOpenedError, Run(validIeb, unwritable, Tipus.IEB));
            var validAutomata = Source(AutomataHeader, AutomataItem("KEDVEZMÉNYEZETT", "10"));
            Assert.Equal(ConvertResult.DestinationFileCannotBeOpenedError, Run(validAutomata, unwritable, Tipus.Automata));

            // Without CibEnd the result is SourceFileError, and no XML is left at the destination.
            var noEnd = Source(CibHeader, CibOldItem[0], CibOldItem[1]);
            Assert.Equal(ConvertResult.SourceFileError, Run(noEnd, Path.Combine(folder, "noend.xml"), Tipus.CIB));
            Assert.False(File.Exists(Path.Combine(folder, "noend.xml")));

            // The header's record type is 0 in place of 1.
            var badHeader = Source(Line(360, (0, "0"), (84, "240315")), CibOldItem[0], CibOldItem[1], CibEnd);
            Assert.Equal(ConvertResult.SourceFileError, Run(badHeader, Path.Combine(folder, "badheader.xml"), Tipus.CIB));
            // I009 is neither of the types the Ieb test uses.
            Assert.Equal(ConvertResult.SourceFileError, Run(Source(IebLine(786, (2, "I009"))), Path.Combine(folder, "badtype.xml"), Tipus.IEB));
            // Dropping the first character shifts every header field one place to the left.
            Assert.Equal(ConvertResult.SourceFileError, Run(Source(AutomataHeader.Substring(1)), Path.Combine(folder, "badbatch.xml"), Tipus.Automata));
        }

        private static string IebLine(int length, params (int, string)[] fields)
        {
            // The shared fields come first. Line applies fields in order, so a caller's field at
            // the same offset overwrites the shared one.
            return Line(length, new (int, string)[]
            {
                (6, "107000241234567"), (21, "24.05.31"), (75, "EUR"), (78, "EUR"), (102, "EMPFÄNGER GMBH"), (242, "DE89370400440532013000"),
                (277, "DEUTSCHE BANK"), (417, "DEUTDEFFXXX"), (433, "RECHNUNG 7")
            }.Concat(fields).ToArray());
        }
    }
}
