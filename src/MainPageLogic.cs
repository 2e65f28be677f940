/*
 * Converts a bank transfer file into XML in one of four input formats: CIB fixed-width records,
 * SWIFT MT100 messages, IEB records or Automata batch files. It also loads and saves the user's
 * settings as a line-per-value file. FileImport runs the whole conversion on a Task, opening the
 * source once into the shared File_Imp stream. It then calls a header check followed by a record
 * reader for the chosen Tipus. Each reader fills the shared XMLExporter field-by-field and calls
 * AddRecord per transfer. Progress and the final ConvertResult are reported through the two
 * events, and every failure is mapped to a ConvertResult instead of being rethrown.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using RalvalixBT;
using BTXMLKonverter.WIN.AppResources;

namespace BTXMLKonverter.WIN
{
    public class MainPageLogic
    {
        /// <summary>
        /// Raised once per FileImport run, after the source stream is closed, carrying the
        /// ConvertResult chosen by the catch blocks or Success.
        /// </summary>
        public event EventHandler<EventArgs<ConvertResult>> FileImportFinishedEvent;
        /// <summary>
        /// Carries a whole-number percentage computed as stream position divided by file size,
        /// times 100; FileImport sends 0 at the start and 100 after a successful close.
        /// </summary>
        public event EventHandler<EventArgs<int>> ExportProgressChangedEvent;

        public ObservableCollection<RalvalixBT.FileInfo> ImportFileCollection;
        public Tipus SelectedTipus { get; set; }
        public string ImportFile { get; set; }
        public string ExportFile { get; set; }
        public string FileFilter { get; set; }
        public string Encoding { get; set; }
        public string AktSort { get; set; }
        public bool AktSortNovekvo { get; set; }
        public string SourceFolder { get; set; }
        public string Lang { get; set; }
        public string ExportFolder { get; set; }
        public bool Init { get; set; }

        /// <summary>
        /// Maps localized sort captions to the sort keys Static.M_Nev and Static.M_Ido; filled by
        /// DictKitolt.
        /// </summary>
        public Dictionary<string, string> dictSort;
        /// <summary>
        /// Maps localized format captions to the Tipus value that FileImport switches on.
        /// </summary>
        public Dictionary<string, Tipus> dictTipus;
        /// <summary>
        /// Recreated for every FileImport run with ExportFile; the record readers receive it by ref
        /// or set its properties, then AddRecord appends the current values.
        /// </summary>
        private XMLExporter xml;
        /// <summary>
        /// Source file metadata from Ralvalix.GetFileInfo; its Size is the denominator for progress
        /// and the end marker for EOF.
        /// </summary>
        private RalvalixBT.FileInfo file;

        /// <summary>
        /// The open source stream shared by all header and record readers; set in FileImport and
        /// closed and nulled in its finally block.
        /// </summary>
        private Stream File_Imp;

        /// <summary>
        /// True only when a stream is open and its position equals the file size; with no stream it
        /// reports false, so loops guarded by !EOF would keep going.
        /// </summary>
        private bool EOF
        {
            get
            {
                if (File_Imp != null)
                {
                    if (File_Imp.Position != file.Size)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        public bool ConvertEnabled { get; set; }

        /// <summary>
        /// Init starts as true, so SettingsWrite refuses to write until Init is set to false.
        /// </summary>
        public MainPageLogic()
        {
            ConvertEnabled = false;
            Init = true;
            ImportFileCollection = new ObservableCollection<RalvalixBT.FileInfo>();
        }

        #region CIB

        /// <summary>
        /// Line length of a CIB header record; CIBFej accepts a 360-character first line as a
        /// header.
        /// </summary>
        private const int CFHossz = 360;
        /// <summary>
        /// Header of the current CIB file; its C_Rektip selects the branch in CIBTetel and its
        /// C_DatBead supplies the due date of every record.
        /// </summary>
        private TCIBfej CFejRec;

        private const int CTHossz = 360;
        /// <summary>
        /// Two-line CIB transfer layout read by the non-'D' branch of CIBTetel.
        /// </summary>
        private TCIBadat1_o p1o;
        private TCIBadat2_o p2o;

        private const int CZHossz = 360;
        /// <summary>
        /// Three-line CIB transfer layout read when the first data line's record type is 'D'.
        /// </summary>
        private TCIBadat1_n p1n;
        private TCIBadat2_n p2n;
        private TCIBadat3_n p3n;

        #endregion

        #region MT100
        /// <summary>
        /// Holds the fields of the MT100 message being assembled; replaced for every message in
        /// MTTetel.
        /// </summary>
        private SwiftMT100 mt100;
        #endregion

        #region IEB

        /// <summary>
        /// The IEB transaction code starts at 1-based position 3 and is 4 characters long, so
        /// IEBTetel reads it with Substring(2, 4).
        /// </summary>
        private const int IEBTrInd = 3;
        private const int IEBTrHossz = 4;
        /// <summary>
        /// An I002 line must be at least 786 characters and an I003 line at least 856.
        /// </summary>
        private const int IEBhosszA = 786;
        private const string IEBTrDevA = "I002";
        private const int IEBhosszS = 856;
        private const string IEBTrDevS = "I003";

        #endregion

        #region TDevCIBimp

        /// <summary>
        /// Line length of a headerless single-layout CIB file; CIBFej and the '2' branch of
        /// CIBTetel both test for it.
        /// </summary>
        private const int TDevCIBImpHossz = 1063;

        #endregion

        #region Automata

        /// <summary>
        /// Header of an Automata file, read by AutomataFej and reused for every record in
        /// AutomataTetel.
        /// </summary>
        private AutomataFej autFej;
        /// <summary>
        /// Exact length of the first line of an Automata file.
        /// </summary>
        private const int autFejHossz = 82;

        #endregion

        /// <summary>
        /// Rebuilds both lookup dictionaries from the current localization resources.
        /// Dictionary.Add throws ArgumentException if two captions are equal.
        /// </summary>
        public void DictKitolt()
        {
            dictSort = new Dictionary<string, string>();
            dictSort.Add(LocalizationResources.C_Nev, Static.M_Nev);
            dictSort.Add(LocalizationResources.C_Datum, Static.M_Ido);

            dictTipus = new Dictionary<string, Tipus>();
            dictTipus.Add(LocalizationResources.C_CIB, Tipus.CIB);
            dictTipus.Add(LocalizationResources.C_MT100, Tipus.MT100);
            dictTipus.Add(LocalizationResources.C_IEB, Tipus.IEB);
            dictTipus.Add(LocalizationResources.C_Automata, Tipus.Automata); 
        }

        /// <summary>
        /// Writes eight encoded lines in the fixed order SettingsRead expects: language, sort code,
        /// ascending flag, Tipus name, encoding, source folder, file filter and export folder. It
        /// returns false without writing while Init is true; otherwise it returns the result of
        /// Ralvalix.WriteToFile.
        /// </summary>
        public bool SettingsWrite()
        {
            if (!Init)
            {
                var ar = new List<String>();
                ar.Add(Ralvalix.SorCode(Lang));

                // The sort is stored as "1" for name or "2" for time; any other AktSort value is
                // saved as "1".
                var akt = "1";

                switch (AktSort)
                {                        
                    case Static.M_Nev:
                        akt = "1";
                        break;
                    case Static.M_Ido:
                        akt = "2";
                        break;
                }

                ar.Add(Ralvalix.SorCode(akt));
                ar.Add(Ralvalix.SorCode(AktSortNovekvo.ToString()));
                // Stored as the enum name, so SettingsRead can restore it with Enum.TryParse.
                ar.Add(Ralvalix.SorCode(SelectedTipus.ToString()));
                ar.Add(Ralvalix.SorCode(Encoding));
                // The folders and the filter are converted to the 1250 code page before encoding;
                // SettingsRead converts them back with CodeToAktCode.
                ar.Add(Ralvalix.SorCode(Ralvalix.AktCodeToCode(Ralvalix.CodePageNames[1250], SourceFolder)));
                ar.Add(Ralvalix.SorCode(Ralvalix.AktCodeToCode(Ralvalix.CodePageNames[1250], FileFilter)));
                ar.Add(Ralvalix.SorCode(Ralvalix.AktCodeToCode(Ralvalix.CodePageNames[1250], ExportFolder)));

                return Ralvalix.WriteToFile(Ralvalix.ArrayListToStr(ar), Path.Combine(Ralvalix.LocalDir, Static.SettingsFn));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resets every setting to its default first, so a missing file keeps the defaults, as do
        /// short files and unparsable entries. Line i of the file is matched to setting i by a
        /// running counter, so the order must match SettingsWrite; lines after the eighth are
        /// ignored.
        /// </summary>
        public void SettingsRead()
        {
            #region alaphelyzet
            Lang = "hu-hu";
            AktSort = Static.M_Nev;
            AktSortNovekvo = true;
            SelectedTipus = Tipus.CIB;
            Encoding = Ralvalix.CodePageNames[1250];
            SourceFolder = string.Empty;
            FileFilter = Static.DefaultFileFilter;
            ExportFolder = string.Empty;
            #endregion

            string tartalom;

            if (Ralvalix.ReadFromFile(out tartalom, Path.Combine(Ralvalix.LocalDir, Static.SettingsFn)))
            {
                var ar = Ralvalix.StrToArrayList(tartalom);

                int i = 0;
                foreach (var akt in ar)
                {
                    var actar = Ralvalix.SorDecode(akt);

                    switch (i)
                    {                        
                        case 0:
                            Lang = actar;
                            break;
                        case 1:
                            {
                                // Only "1" and "2" are recognised; any other value keeps the
                                // default name sort.
                                switch (actar)
                                {
                                    case "1":
                                        AktSort = Static.M_Nev;
                                        break;
                                    case "2":
                                        AktSort = Static.M_Ido;
                                        break;
                                }
                            }
                            break;
                        case 2:
                            {
                                bool akt_ertek;
                                if (bool.TryParse(actar, out akt_ertek))
                                    AktSortNovekvo = akt_ertek;
                            }
                            break;
                        case 3:
                            {
                                Tipus akt_ertek;
                                if (Enum.TryParse(actar, out akt_ertek))
                                {
                                    SelectedTipus = akt_ertek;
                                }
                            }
                            break;
                        case 4:
                            // An empty stored encoding falls back to the 1250 code page name.
                            Encoding = actar;
                            if (string.IsNullOrEmpty(Encoding))
                                Encoding = RalvalixBT.Ralvalix.CodePageNames[1250];
                            break;
                        // An empty source folder is accepted as is, while an empty filter or
                        // export folder below keeps its default.
                        case 5:
                            SourceFolder = Ralvalix.CodeToAktCode(Ralvalix.CodePageNames[1250], actar);
                            break;
                        case 6:
                            if (!string.IsNullOrEmpty(actar))
                                FileFilter = Ralvalix.CodeToAktCode(Ralvalix.CodePageNames[1250], actar);
                            break;
                        case 7:
                            if (!string.IsNullOrEmpty(actar))
                                ExportFolder = Ralvalix.CodeToAktCode(Ralvalix.CodePageNames[1250], actar);
                            break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Raises ExportProgressChangedEvent only when a handler is attached.
        /// </summary>
        private void ChangeProgress(int progress)
        {
            if (ExportProgressChangedEvent != null)
                ExportProgressChangedEvent(this, new EventArgs<int>(progress));
        }

        /// <summary>
        /// Returns at once; the conversion runs on a started Task, so both events are raised on
        /// that task's thread, not necessarily the caller's. File_Imp and xml are instance fields,
        /// so two overlapping calls would share them.
        /// </summary>
        public void FileImport()
        {
            var task = new Task(() =>
            {
                ChangeProgress(0);

                var success = ConvertResult.Success;

                // The exporter is created before the try block, so its errors are not mapped by
                // the catch blocks below.
                xml = new XMLExporter(ExportFile);

                try
                {
                    file = RalvalixBT.Ralvalix.GetFileInfo(ImportFile);

                    // Opened with FileShare.None, so the source cannot be opened elsewhere while
                    // the conversion runs.
                    File_Imp = Ralvalix.GetFileStream(ImportFile, RalvalixBT.FileMode.Open, RalvalixBT.FileAccess.Read, RalvalixBT.FileShare.None);

                    switch (SelectedTipus)
                    {
                        // CIBFej must run first: it reads or rewinds past the first line and sets
                        // CFejRec, which CIBTetel reads.
                        case Tipus.CIB:

                            if (CIBFej(Encoding))
                            {
                                try
                                {
                                    CIBTetel(Encoding);
                                    xml.Close();
                                    ChangeProgress(100);
                                }
                                catch (SourceFileException ex)
                                {
                                    success = ConvertResult.SourceFileError;
                                }

                            }
                            else
                            {
                                success = ConvertResult.SourceFileError;
                            }

                            break;
                        case Tipus.IEB:
                            // The exception filters below let IOException, including
                            // FileNotFoundException, and UnauthorizedAccessException pass through
                            // to the outer catches, so file access problems are reported as open
                            // errors rather than as format errors.
                            try
                            {
                                if (IEBFej())
                                {
                                    IEBTetel();
                                    xml.Close();
                                    ChangeProgress(100);
                                }
                                else
                                {
                                    success = ConvertResult.SourceFileError;
                                }
                            }
                            catch (Exception ex) when (!(ex is IOException || ex is UnauthorizedAccessException))
                            {
                                success = ConvertResult.SourceFileError;
                            }
                            break;
                        case Tipus.MT100:
                            try
                            {
                                // MT100 has no header check; MTTetel starts reading at position 0.
                                MTTetel();
                                xml.Close();
                                ChangeProgress(100);
                            }
                            catch (Exception ex) when (!(ex is IOException || ex is UnauthorizedAccessException))
                            {
                                success = ConvertResult.SourceFileError;
                            }
                            break;
                        case Tipus.Automata:
                            try
                            {
                                if (AutomataFej())
                                {
                                    AutomataTetel();
                                    xml.Close();
                                    ChangeProgress(100);
                                }
                                else
                                {
                                    success = ConvertResult.SourceFileError;
                                }                                
                            }
                            catch (Exception ex) when (!(ex is IOException || ex is UnauthorizedAccessException))
                            {
                                success = ConvertResult.SourceFileError;
                            }
                            break;
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    if (File_Imp == null)
                        success = ConvertResult.SourceFileCannotBeOpenedError;
                    else if (ex.Message.Contains("xml"))
                        success = ConvertResult.DestinationFileCannotBeOpenedError;
                    else
                        success = ConvertResult.SourceFileCannotBeDeletedError;
                }
                catch (FileNotFoundException ex)
                {
                    // FileNotFoundException is caught before IOException, which it derives from;
                    // both pick the destination when the message mentions "xml".
                    if (ex.Message.Contains("xml"))
                        success = ConvertResult.DestinationFileCannotBeOpenedError;
                    else
                        success = ConvertResult.SourceFileCannotBeOpenedError;
                }
                catch (IOException ex)
                {
                    if (ex.Message.Contains("xml"))
                        success = ConvertResult.DestinationFileCannotBeOpenedError;
                    else
                        success = ConvertResult.SourceFileCannotBeOpenedError;
                }
                catch (Exception ex)
                {
                    success = ConvertResult.SourceFileError;
                }
                finally
                {
                    if (File_Imp != null)
                    {
                        File_Imp.Close();
                        File_Imp = null;
                    }
                }

                if (FileImportFinishedEvent != null)
                    FileImportFinishedEvent(this, new EventArgs<ConvertResult>(success));
            });

            task.Start();            
        }

        /// <summary>
        /// Reads the first line and accepts two shapes. A 360-character header must have record
        /// type '1'. A 1063-character line marks a headerless file: it is parsed as a header only
        /// to carry record type '2', and the stream is rewound so CIBTetel reads that first line
        /// again as data. Any other length returns false.
        /// </summary>
        private bool CIBFej(string codePageName)
        {
            long fileSize = file.Size;
            bool success = false;
            string rec;

            Ralvalix.ReadLine(File_Imp, out rec);

            // For example, after a 361-byte first line of a 1444-byte file, 361 / 1444 * 100 gives
            // 25.
            ChangeProgress((int)((double)File_Imp.Position / fileSize * 100d));

            rec = Ralvalix.CodeToAktCode(codePageName, rec);

            int kHossz = rec.Length;

            //Ha hossza 360 akkor CIB fájl
            if (kHossz == CFHossz)
            {
                                    CFejRec = new TCIBfej(rec);
                                    if (CFejRec.C_Rektip == '1')
                                        success = true;
                                }
                                else if (kHossz == TDevCIBImpHossz)
                                {
                                    CFejRec = new TCIBfej(rec);
                                    CFejRec.C_Rektip = '2';
                                    File_Imp.Position = 0;
                                    success = true;
                                }

            return success;
        }

        /// <summary>
        /// Branch '1' reads transfers until a line with record type '9', and reaching the end of
        /// the file first raises SourceFileException. Branch '2' reads every 1063-character line of
        /// a headerless file. Any error inside is rethrown as SourceFileException for FileImport.
        /// </summary>
        private void CIBTetel(string codePageName)
        {

            // Elso marks the first loop pass, whose continuation lines were already read before
            // the loop.
            bool Elso = true;
            string rec;

            bool kilep = false;
            bool ciklus = true;

            try
            {
                switch (CFejRec.C_Rektip)
                {
                    case '1':

                        kilep = false;

                        // ReadLine returns true when nothing more could be read. The same
                        // convention is used at the end of the loops below, where only a false
                        // result parses the next line. An empty file after the header therefore
                        // exports nothing.
                        if (Ralvalix.ReadLine(File_Imp, out rec))
                            break;

                        // The first data line is parsed with the two-line layout only to look at
                        // its record type; 'D' switches to the three-line layout, which re-parses
                        // the same line.
                        rec = Ralvalix.CodeToAktCode(codePageName, rec);
                        p1o = new TCIBadat1_o(rec);

                                bool atutalas = p1o.C_Rektip == 'D';

                        // Every record of both layouts is written under the PmtInf element.
                        xml.SelectedElement = xml.XmlPmtInf;

                                if (atutalas)
                                {
                                    p1n = new TCIBadat1_n(rec);

                                    Ralvalix.ReadLine(File_Imp, out rec);

                                    ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                    rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                    p2n = new TCIBadat2_n(rec);

                                    Ralvalix.ReadLine(File_Imp, out rec);

                                    ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                    rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                    p3n = new TCIBadat3_n(rec);

                                    do
                                    {


                                        // A '9' record ends the file: nothing is added and the
                                        // loop stops after the check below.
                                        if (p1n.C_Rektip == '9')
                                            kilep = true;
                                        else
                                        {
                                            if (Elso)
                                                Elso = false;
                                            else
                                            {
                                                Ralvalix.ReadLine(File_Imp, out rec);

                                                ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                                rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                                p2n = new TCIBadat2_n(rec);

                                                Ralvalix.ReadLine(File_Imp, out rec);

                                                ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                                rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                                p3n = new TCIBadat3_n(rec);
                                            }

                                            // Clear runs before each record so values from the
                                            // previous transfer do not carry over.
                                            xml.Clear();

                                            //Terheles számlasz
                                            xml.TerhSzla = p1n.C_TerhSz13.Trim();

                                            xml.JutSzla = p2n.C_Jutszla;

                                            //Esedekesség
                                            if (!string.IsNullOrWhiteSpace(CFejRec.C_DatBead))
                                                xml.EsedNap = "20" + CFejRec.C_DatBead;

                                            xml.UtTipus = p1n.C_UtTipus.ToString();
                                            xml.Forma = p1n.C_Forma.ToString();

                                            int akt_osszeg;
                                            double osszeg;
                                            // The first amount is used only if it parses as an
                                            // int, is positive, and has both a currency and a
                                            // decimal-place digit. An amount above int.MaxValue
                                            // fails TryParse and falls back to the second amount.
                                            if (int.TryParse(p2n.C_D1Osszeg, out akt_osszeg) && akt_osszeg > 0 && !string.IsNullOrWhiteSpace(p2n.C_DevNem1) && p2n.C_DevTiz1 != ' ')
                                            {
                                                //Tizedes helyek száma
                                                var tiz_helyek = int.Parse(p2n.C_DevTiz1.ToString());
                                                // The decimal-place digit tells where to insert a
                                                // comma. For example, "0000012345" with 2 decimal
                                                // places becomes "00000123,45" = 123.45, parsed
                                                // with the fixed culture whose decimal separator
                                                // is ','.
                                                osszeg = double.Parse(p2n.C_D1Osszeg.Insert(p2n.C_D1Osszeg.Length - tiz_helyek, ","), Static.SourceNumberCulture);

                                                // In this case Devnem still takes the second
                                                // currency and DevOssz takes the first.
                                                xml.Devnem = p2n.C_Devnem2;
                                                xml.DevOssz = p2n.C_DevNem1;
                                            }
                                            else
                                            {
                                                //Tizedes helyek száma
                                                var tiz_helyek = int.Parse(p2n.C_DevTiz2.ToString());
                                                // Same comma insertion on the second amount, e.g.
                                                // "0000050000" with 2 decimals gives 500.00; DevOssz
                                                // is not set here.
                                                osszeg = double.Parse(p2n.C_D2Osszeg.Insert(p2n.C_D2Osszeg.Length - tiz_helyek, ","), Static.SourceNumberCulture);

                                                xml.Devnem = p2n.C_Devnem2;                                                
                                            }

                                            //Számlaösszeg
                                            xml.Osszeg = osszeg;

                                            // Foreign 'I' with CIB 'I' gives DEB. Foreign not 'I'
                                            // gives CRE when CIB is 'N' and SHA otherwise. Foreign
                                            // 'I' with any other CIB value leaves Koltseg as Clear
                                            // left it.
                                            if (p1n.C_KulfJut == 'I')
                                            {
                                                if (p1n.C_CIBJut == 'I')
                                                    xml.Koltseg = "DEB";
                                            }
                                            else
                                                if (p1n.C_CIBJut == 'N')
                                                    xml.Koltseg = "CRE";
                                                else
                                                    xml.Koltseg = "SHA";

                                            //Levelező bank Swift
                                            xml.LBSwift = p2n.C_LBSwift;

                                            //Levelező bank neve
                                            xml.LBNev = p2n.C_LBNev;

                                            //Levelező bank címe
                                            xml.LBCim = p2n.C_LBCim;

                                            //Levelező bank számlaszám
                                            xml.LBSzla = p2n.C_LBSzla;

                                            //Kedvezményezett bank Swift kódja
                                            xml.Swift = p1n.C_Swift;

                                            //Kedvezményezett bank neve
                                            xml.BankN = p1n.C_BankN1 + p1n.C_BankN2;

                                            //Kedvezményezett bank országa
                                            xml.BankOrsz = p2n.C_BankOrsz;

                                            //Kedvezményezett bank címe
                                            xml.BankC = p1n.C_BankC1 + p1n.C_BankC2;

                                            //Kedvezményezett bank azonosítója
                                            xml.BankAzon = p1n.C_BankAzon;

                                            //Kedvezményezett neve
                                            xml.CVall = p1n.C_CVall1 + p1n.C_CVall2;

                                            //Kedvezményezett országa
                                            xml.OrszKod = p2n.C_BankOrsz;

                                            //Kedvezményezett címe
                                            xml.CVallC = p1n.C_CVallC1 + p1n.C_CVallC2;

                                            //Kedvezményezett számlaszáma
                                            xml.CVallNr = p1n.C_CVallNr;

                                            //Közlemény
                                            xml.CTxt = p2n.C_CTxt1 + p2n.C_CTxt2 + p2n.C_CTxt3 + p3n.C_CTxt4;

                                            string akt_kod = string.Empty;
                                            // The payment-instruction language is 'A' to EN, 'D'
                                            // to DE or 'M' to HU; any other value leaves an empty
                                            // string.
                                            switch (p1n.C_Fizig)
                                            {
                                                case 'A':
                                                    akt_kod = "EN";
                                                    break;
                                                case 'D':
                                                    akt_kod = "DE";
                                                    break;
                                                case 'M':
                                                    akt_kod = "HU";
                                                    break;
                                            }

                                            xml.TeljFizIg = akt_kod;
                                            // Only the three-line layout carries these
                                            // notification fields; the two-line branch sets both
                                            // flags to false.
                                            xml.SwiftM = p3n.C_SwiftM == 'I';
                                            xml.SMLevel = p3n.C_ErtMod == 'L' || p3n.C_ErtMod == 'M';
                                            xml.FaxNr = p3n.C_FaxNr;

                                            xml.Ugyintezo = p1n.C_UgyInt;

                                            xml.AddRecord();
                                        }

                                        // A trailer ends normally. Reaching the file end without a
                                        // trailer means the file is truncated and is reported as a
                                        // source error.
                                        if (kilep || EOF)
                                        {
                                            if (kilep)
                                                ciklus = false;
                                            else
                                                throw new SourceFileException();
                                        }
                                        else
                                        {
                                            // Only a line that was actually read replaces p1n; the
                                            // next pass then reads its continuation lines because
                                            // Elso is now false.
                                            if (!Ralvalix.ReadLine(File_Imp, out rec))
                                            {
                                                ciklus = true;
                                                rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                                p1n = new TCIBadat1_n(rec);
                                            }
                                        }
                                    } while (ciklus);
                                }
                                else
                                {
                                    // The two-line layout has one continuation line per transfer,
                                    // read here for the first record.
                                    Ralvalix.ReadLine(File_Imp, out rec);

                                    ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                    rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                    p2o = new TCIBadat2_o(rec);

                                    do
                                    {
                                        if (p1o.C_Rektip == '9')
                                            kilep = true;
                                        else
                                        {
                                            if (Elso)
                                                Elso = false;
                                            else
                                            {
                                                Ralvalix.ReadLine(File_Imp, out rec);

                                                ChangeProgress((int)((double)File_Imp.Position / file.Size * 100d));

                                                rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                                p2o = new TCIBadat2_o(rec);
                                            }

                                            xml.Clear();

                                            //Terheles számlasz
                                            xml.TerhSzla = p1o.C_TerhSz13.Trim();

                                            //Esedekesség
                                            if (!string.IsNullOrWhiteSpace(CFejRec.C_DatBead))
                                                xml.EsedNap = "20" + CFejRec.C_DatBead;

                                            // The two-line layout has no Forma, credit account,
                                            // bank country, fax or beneficiary country, so those
                                            // XML values stay as Clear left them.
                                            xml.UtTipus = p1o.C_UtTipus.ToString();

                                            int akt_osszeg;
                                            double osszeg;
                                            if (int.TryParse(p2o.C_D1Osszeg, out akt_osszeg) && akt_osszeg > 0 && !string.IsNullOrWhiteSpace(p2o.C_DevNem1) && p2o.C_DevTiz1 != ' ')
                                            {
                                                //Tizedes helyek száma
                                                var tiz_helyek = int.Parse(p2o.C_DevTiz1.ToString());
                                                osszeg = double.Parse(p2o.C_D1Osszeg.Insert(p2o.C_D1Osszeg.Length - tiz_helyek, ","), Static.SourceNumberCulture);

                                                xml.Devnem = p2o.C_Devnem2;
                                                xml.DevOssz = p2o.C_DevNem1;
                                            }
                                            else
                                            {
                                                //Tizedes helyek száma
                                                var tiz_helyek = int.Parse(p2o.C_DevTiz2.ToString());
                                                osszeg = double.Parse(p2o.C_D2Osszeg.Insert(p2o.C_D2Osszeg.Length - tiz_helyek, ","), Static.SourceNumberCulture);

                                                xml.Devnem = p2o.C_Devnem2;
                                            }

                                            //Számlaösszeg
                                            xml.Osszeg = osszeg;
                                            
                                            // Same charge-bearer mapping as the three-line branch.
                                            if (p1o.C_KulfJut == 'I')
                                            {
                                                if (p1o.C_CIBJut == 'I')
                                                    xml.Koltseg = "DEB";
                                            }
                                            else
                                                if (p1o.C_CIBJut == 'N')
                                                    xml.Koltseg = "CRE";
                                                else
                                                    xml.Koltseg = "SHA";

                                            //Levelező bank Swift
                                            xml.LBSwift = p2o.C_LBSwift;

                                            //Levelező bank neve
                                            xml.LBNev = p2o.C_LBNev;

                                            //Levelező bank címe
                                            xml.LBCim = p2o.C_LBCim;

                                            //Levelező bank számlaszám
                                            xml.LBSzla = p2o.C_LBSzla;

                                            //Kedvezményezett bank Swift kódja
                                            xml.Swift = p1o.C_Swift;

                                            //Kedvezményezett bank neve
                                            xml.BankN = p1o.C_BankN1 + p1o.C_BankN2;

                                            //Kedvezményezett bank címe
                                            xml.BankC = p1o.C_BankC1 + p1o.C_BankC2;

                                            //Kedvezményezett bank azonosítója
                                            xml.BankAzon = p1o.C_BankAzon;

                                            //Kedvezményezett neve
                                            xml.CVall = p1o.C_CVall1 + p1o.C_CVall2;

                                            //Kedvezményezett címe
                                            xml.CVallC = p1o.C_CVallC1 + p1o.C_CVallC2;

                                            //Kedvezményezett számlaszáma
                                            xml.CVallNr = p1o.C_CVallNr;

                                            //Közlemény
                                            xml.CTxt = p2o.C_CTxt1 + p2o.C_CTxt2 + p2o.C_CTxt3;

                                            string akt_kod = string.Empty;
                                            switch (p1o.C_Fizig)
                                            {
                                                case 'A':
                                                    akt_kod = "EN";
                                                    break;
                                                case 'D':
                                                    akt_kod = "DE";
                                                    break;
                                                case 'M':
                                                    akt_kod = "HU";
                                                    break;
                                            }

                                            xml.TeljFizIg = akt_kod;
                                            xml.SwiftM = false;
                                            xml.SMLevel = false;

                                            xml.Ugyintezo = p1o.C_UgyInt;

                                            xml.AddRecord();
                                        }

                                        if (kilep || EOF)
                                        {
                                            if (kilep)
                                                ciklus = false;
                                            else
                                                throw new SourceFileException();
                                        }
                                        else
                                        {
                                            if (!Ralvalix.ReadLine(File_Imp, out rec))
                                            {
                                                ciklus = true;
                                                rec = Ralvalix.CodeToAktCode(codePageName, rec);
                                                // Becomes the next transfer's first line, or its '9'
                                                // trailer, checked at the top of the loop.
                                                p1o = new TCIBadat1_o(rec);
                                            }
                                        }
                                    } while (ciklus);
                                }

                        break;
                    case '2':

                        // Counts blank lines. After the first blank line, no later line is
                        // exported even if it has the right length; lines of any other length are
                        // skipped.
                        int nUres = 0;
                        while (!EOF)
                        {
                            Ralvalix.ReadLine(File_Imp, out rec);

                            // Uses the Encoding property rather than the parameter; FileImport
                            // passes Encoding, so both are the same there.
                            rec = Ralvalix.CodeToAktCode(Encoding, rec);

                            int hossz = rec.Length;
                            if (hossz == 0)
                                ++nUres;
                            else if (nUres <= 0 && hossz == TDevCIBImpHossz)
                            {
                                xml.Clear();
                                // The whole record is mapped in one call by TDevCIBImp, which
                                // fills the exporter passed by ref.
                                TDevCIBImp.DataRead(rec, ref xml);
                                xml.AddRecord();

                            }

                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                throw new SourceFileException();
            }
        }

        /// <summary>
        /// Reads lines until the file end or the first empty line, then rewinds to the start. It
        /// returns true only if the last line read begins with ':'. An empty last line makes rec[0]
        /// throw.
        /// </summary>
        private bool MTFej()
        {
            bool success = false;

            string rec = string.Empty;
            do
            {
                Ralvalix.ReadLine(File_Imp, out rec);
                rec = Ralvalix.CodeToAktCode(Encoding, rec);
            } while (!EOF && !string.IsNullOrEmpty(rec));

            File_Imp.Position = 0;

            if (rec[0] == ':')
                success = true;

            return success;
        }

        /// <summary>
        /// Each pass of the outer loop builds one MT100 message from consecutive lines and writes
        /// one XML record. A second field-'0' line marks the start of the next message: the stream
        /// is rewound to that line's start so the next pass reads it again. The outer loop repeats
        /// until the end of the file.
        /// </summary>
        private void MTTetel()
        {
            var pos = 0L;
            char aktKepernyoMezo;
            string akt_rec, akt_ertek;

            bool kilep = false;
            bool kulonvalto;

            try
            {
                if (!(EOF))
                {
                    do
                    {
                        mt100 = new SwiftMT100();

                        bool ciklus_kilep = false;

                        // folytatoSor counts untagged continuation lines since the last tagged
                        // line. Its value picks which part of the current field a line fills, e.g.
                        // 1 = second line.
                        int folytatoSor = 0;
                        // 'x' matches no case, so untagged lines before the first tag are ignored.
                        aktKepernyoMezo = 'x';

                        kulonvalto = false;

                        while (true)
                        {
                                bool utasitasSor = false;

                                // Saved before each read so a line that starts the next message
                                // can be pushed back.
                                pos = File_Imp.Position;

                                Ralvalix.ReadLine(File_Imp, out akt_rec);

                                // Lines are trimmed after code page conversion, so leading spaces
                                // do not hide a ':' tag.
                                akt_rec = Ralvalix.CodeToAktCode(Encoding, akt_rec).Trim();

                                if (!string.IsNullOrWhiteSpace(akt_rec))
                                {
                                    string kod = string.Empty;
                                    // A tagged line looks like ":tag:value"; any other line is a
                                    // continuation of the current field.
                                    if (akt_rec[0] == ':')
                                        kod = Ralvalix.StParam(akt_rec, 2, ':');

                                if (string.IsNullOrEmpty(kod))
                                    folytatoSor++;
                                else
                                {
                                    folytatoSor = 0;
                                    if (!string.IsNullOrEmpty(akt_rec))
                                    {
                                        // The tag is mapped to a one-character field code through
                                        // SwiftMT100.MezoNevek; an unknown tag throws, which ends
                                        // as a source error. The value after the second colon
                                        // becomes the line's text.
                                        aktKepernyoMezo = SwiftMT100.MezoNevek[kod];
                                        akt_rec = akt_rec.Substring(akt_rec.IndexOf(':', 1) + 1);
                                    }
                                    else
                                        aktKepernyoMezo = 'W';
                                }

                                // The field code stays the same for continuation lines, so they
                                // fall into the same case with folytatoSor above 0.
                                switch (aktKepernyoMezo)
                                {
                                    case '0':
                                        // The first field-'0' line belongs to the current message;
                                        // a second one belongs to the next.
                                        if (ciklus_kilep)
                                        {
                                            kulonvalto = true;
                                            File_Imp.Position = pos;
                                            break;
                                        }
                                        else
                                        {
                                            ciklus_kilep = true;
                                            break;
                                        }
                                    case '1':

                                        // If the first six characters form a yyMMdd value,
                                        // currency and amount follow. Otherwise today's date is
                                        // used and the line starts with the currency, e.g.
                                        // "EUR1000,50" gives currency EUR and amount "1000,50".
                                        akt_ertek = akt_rec.Substring(0, 6);

                                        DateTime szam;
                                        if (DateTime.TryParseExact(akt_ertek, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out szam))
                                        {
                                            mt100.VegrehajtIdo = szam.ToString("yyyyMMdd");
                                            mt100.Deviza = akt_rec.Substring(6, 3);
                                            akt_ertek = akt_rec.Substring(9);
                                        }
                                        else
                                        {
                                            mt100.VegrehajtIdo = DateTime.Today.ToString("yyyyMMdd");
                                            mt100.Deviza = akt_rec.Substring(0, 3);
                                            akt_ertek = akt_rec.Substring(3);
                                        }

                                        mt100.Osszeg = akt_ertek.Trim();

                                        break;
                                    case '3':

                                        // The first line gives the debit account from its fourth
                                        // character on; a single continuation line is put in front
                                        // of it.
                                        switch (folytatoSor)
                                        {
                                            case 0:
                                                akt_ertek = akt_rec.Substring(3);
                                                mt100.TerhSzla = akt_ertek;
                                                break;
                                            case 1:
                                                mt100.TerhSzla = akt_rec + mt100.TerhSzla;
                                                break;
                                        }

                                        break;
                                    case '4':

                                        // Only the first line is used, and it overwrites the same
                                        // debit account as field '3'.
                                        if (folytatoSor == 0)
                                        {
                                            akt_ertek = akt_rec.Substring(3);
                                            mt100.TerhSzla = akt_ertek;
                                        }

                                        break;
                                    case '5':

                                        // For this field the first line gives the intermediary
                                        // account and the next line its SWIFT code.
                                        switch (folytatoSor)
                                        {
                                            case 0:
                                                mt100.LevBankSzla = akt_rec.Substring(3);
                                                break;
                                            case 1:
                                                mt100.LevBankSwift = akt_rec;
                                                break;
                                        }
                                        break;
                                    case '6':

                                        // For this field the lines give the intermediary account,
                                        // then its name and then its address.
                                        switch (folytatoSor)
                                        {
                                            case 0:
                                                mt100.LevBankSzla = akt_rec.Substring(3);
                                                break;
                                            case 1:
                                                mt100.LevBankNev = akt_rec.Trim();
                                                break;
                                            case 2:
                                                mt100.LevBankCim = akt_rec.Trim();
                                                break;
                                        }

                                        break;

                                    case '7':

                                        // Spaces and hyphens are removed, so "ABCD HU-HB" becomes
                                        // "ABCDHUHB".
                                        mt100.Swift = akt_rec.Replace(" ", "").Replace("-", "");

                                        break;
                                    case '8':
                                        switch (folytatoSor)
                                        {
                                            case 0:
                                                mt100.BankNev = akt_rec.Trim();
                                                break;
                                            case 1:
                                                mt100.BankCim = akt_rec.Trim();
                                                break;
                                        }
                                        break;
                                    case '9':

                                        // The first line gives the beneficiary account from its
                                        // second character, the second line the name, and every
                                        // later line is appended to the address with one space.
                                        if (folytatoSor == 0)
                                            mt100.KedvSzla = akt_rec.Substring(1).Trim();
                                        else if (folytatoSor == 1)
                                            mt100.KedvNev = akt_rec.Trim();
                                        else
                                            mt100.KedvCim = (mt100.KedvCim + " " + akt_rec.Trim()).Trim();

                                        break;
                                    case 'A':

                                        // Up to four lines are joined without separators; a fifth
                                        // or later line is ignored.
                                        switch (folytatoSor)
                                        {
                                            case 0:
                                                mt100.Kozl = akt_rec.Trim();
                                                break;
                                            case 1:
                                                mt100.Kozl += akt_rec.Trim();
                                                break;
                                            case 2:
                                                mt100.Kozl += akt_rec.Trim();
                                                break;
                                            case 3:
                                                mt100.Kozl += akt_rec.Trim();
                                                break;
                                        }

                                        break;
                                    case 'B':

                                        // The first three characters give the charges code, which
                                        // becomes Koltseg in the XML.
                                        mt100.Jutalek = akt_rec.Substring(0, 3).Trim();

                                        break;
                                    case 'C':

                                        // Lines mentioning BENONLY, CHEQUE or HOLD in any case are
                                        // treated as instructions and skipped. Other lines give a
                                        // two-letter country code in their first two characters
                                        // and the country name from the sixth.
                                        if (akt_rec.ToUpper().IndexOf("BENONLY") >= 0 || akt_rec.ToUpper().IndexOf("CHEQUE") >= 0 || akt_rec.ToUpper().IndexOf("HOLD") >= 0)
                                            utasitasSor = true;

                                        if (!utasitasSor)
                                        {
                                            mt100.OrszagKod = akt_rec.Substring(0, 2);
                                            mt100.KedvOrszag = akt_rec.Substring(5).Trim();
                                        }

                                        break;
                                }
                            }

                            // kilep is true while data remains. Reading goes on unless a message
                            // boundary was found; a boundary or the file end closes the current
                            // message.
                            kilep = !EOF;
                            if (kilep)
                                if (!kulonvalto)
                                    continue;

                            if (kulonvalto || !kilep)
                                break;
                        }

                        xml.Clear();

                        // TerhSzla must have been set by field '3' or '4'; a message without
                        // either throws here and is reported as a source error.
                        xml.TerhSzla = mt100.TerhSzla.Trim();

                        xml.EsedNap = mt100.VegrehajtIdo;

                        // The SWIFT amount has a decimal comma, e.g. "1000,50" gives 1000.5.
                        xml.Osszeg = double.Parse(mt100.Osszeg, Static.SourceNumberCulture);
                        xml.Devnem = mt100.Deviza;
                        // The three-character code from field 'B' is passed through unchanged.
                        xml.Koltseg = mt100.Jutalek;
                        xml.LBSwift = mt100.LevBankSwift;
                        xml.LBNev = mt100.LevBankNev;
                        xml.LBCim = mt100.LevBankCim;
                        xml.LBSzla = mt100.LevBankSzla;

                        xml.Swift = mt100.Swift;
                        xml.BankN = mt100.BankNev;
                        xml.BankOrsz = mt100.OrszagKod;
                        xml.BankC = mt100.BankCim;
                        xml.CVall = mt100.KedvNev;
                        xml.OrszKod = mt100.OrszagKod;

                        xml.CVallC = mt100.KedvCim;
                        xml.CVallNr = mt100.KedvSzla;
                        xml.CTxt = mt100.Kozl;

                        xml.AddRecord();
                    } while (kilep);

                }
            }
            catch (Exception ex)
            {
                throw new SourceFileException();
            }
        }

        /// <summary>
        /// Accepts any file of at least seven bytes, enough for one transaction code.
        /// </summary>
        private bool IEBFej()
        {
            bool siker = false;
            //a fájl minimum 7 karakter hosszúságú, különben nem indítja el a konvertálást
            if (file.Size >= 7)
            {
                siker = true;
            }
            

            return siker;
        }

        /// <summary>
        /// Every line must carry I002 or I003 at positions 3 to 6, or SourceFileException stops the
        /// conversion. Each valid line is mapped to one XML record, and reading stops when the
        /// stream reaches the file size.
        /// </summary>
        private void IEBTetel()
        {
            string rec;

            do
            {
                xml.Clear();

                Ralvalix.ReadLine(File_Imp, out rec);

                rec = Ralvalix.CodeToAktCode(Encoding, rec);

                // Lines of 1 to 6 characters are rejected here; an empty line fails in the
                // Substring below and ends as a source error through FileImport.
                if (rec.Length < IEBTrInd + IEBTrHossz && rec.Length > 0)
                    throw new SourceFileException();

                var type = rec.Substring(IEBTrInd - 1, IEBTrHossz);

                if (type.Equals(IEBTrDevA) || type.Equals(IEBTrDevS))
                {
                    // The minimum length depends on the code: 786 characters for I002 and 856 for
                    // I003.
                    if ((type.Equals(IEBTrDevA) && rec.Length < IEBhosszA) ||
                        (type.Equals(IEBTrDevS) && rec.Length < IEBhosszS))
                        throw new SourceFileException();

                    // A line of exactly 786 characters uses the A layout; every other length that
                    // passed the check above uses the S layout.
                    if (rec.Length == IEBhosszA)
                        TIEBAdatA.DataRead(rec, ref xml);
                    else
                        TIEBAdatS.DataRead(rec, ref xml);

                    xml.AddRecord();

                }
                else
                    throw new SourceFileException();

            } while (!EOF);
        }

        /// <summary>
        /// Accepts the file only if its first line is exactly 82 characters. The batch id becomes
        /// the message id, and the header is stored as extra information with its character at
        /// index 71 set to '4' and CRLF appended. This line is not converted from any code page.
        /// </summary>
        private bool AutomataFej()
        {
            bool siker = false;
            long fileSize = file.Size;
            string rec;

            Ralvalix.ReadLine(File_Imp, out rec);

            if (rec.Length == autFejHossz)
            {
                ChangeProgress((int)((double)File_Imp.Position / fileSize * 100d));

                // autFej must be set here before AutomataTetel runs, which reads its account,
                // batch id and Verzio.
                autFej = new AutomataFej(rec);

                xml.GrpHdrMsgId = autFej.KotegAzonosito;
                var recB = new StringBuilder(rec);
                recB[71] = '4';
                xml.KiegInfo = recB.ToString() + "\r\n";

                siker = true;
            }

            return siker;
        }

        /// <summary>
        /// The first data line is read and mapped before the loop. The loop's first pass only adds
        /// that record, so it is written even if it is the last line. Every later line is read,
        /// mapped with the header's account, type "G", batch id and version, and then added.
        /// </summary>
        private void AutomataTetel()
        {
            string akt_rec;
            bool elso = true, utolso = false;

            Ralvalix.ReadLine(File_Imp, out akt_rec);
            // Data lines are always decoded with the 1250 code page, whatever Encoding is set to.
            akt_rec = Ralvalix.CodeToAktCode(RalvalixBT.Ralvalix.CodePageNames[1250], akt_rec);

            xml.Clear();
            xml.TerhSzla = autFej.MegbizoSzlaSzam.Trim();
            xml.TerhSzlaTip = "G";
            xml.KotegAzon = autFej.KotegAzonosito;
            TDevCIBImpAut.DataRead(akt_rec, ref xml, autFej.Verzio, true);

            do
            {
                        // On the first pass no line is read; utolso is set so the record mapped
                        // before the loop gets added.
                        if (elso)
                        {
                            elso = false;
                            utolso = true;
                        }
                        else
                        {
                            Ralvalix.ReadLine(File_Imp, out akt_rec);
                            akt_rec = Ralvalix.CodeToAktCode(RalvalixBT.Ralvalix.CodePageNames[1250], akt_rec);
                            utolso = false;

                            if (!string.IsNullOrWhiteSpace(akt_rec))
                            {
                                xml.Clear();
                                xml.TerhSzla = autFej.MegbizoSzlaSzam.Trim();
                                xml.TerhSzlaTip = "G";
                                xml.KotegAzon = autFej.KotegAzonosito;
                                TDevCIBImpAut.DataRead(akt_rec, ref xml, autFej.Verzio, true);

                                utolso = true;
                            }
                        }

                        // utolso is true only for a line that was read into a record, so a
                        // blank line adds nothing.
                        if (utolso)
                            xml.AddRecord();
            } while (!EOF);
        }
    }
}
