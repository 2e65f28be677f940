/*
 * Builds an ISO 20022 pain.001.001.03 credit-transfer document in memory and writes it to a file.
 * The caller sets the public record fields, calls AddRecord once per transfer (Clear resets those
 * fields between records), and finally calls Close. AddRecord groups consecutive records that
 * share TerhSzla, JutSzla and KotegErteknap into one PmtInf batch. When that key changes, it fills
 * in the previous batch's count and sum, while batch and file totals build up in private fields.
 * All element helpers share one cursor, SelectedElement: some overloads append under it and move
 * it, others leave it or move it to an explicit parent, so call order decides where each element
 * lands.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using RalvalixBT;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Class to export XML of payment orders
    /// </summary>
    public class XMLExporter
    {

        /// <summary>
        /// The public fields from here to Osszeg describe one transfer; the caller sets them before
        /// each AddRecord call.
        /// </summary>
        public string TerhSzlaTip;
        public string TerhSzla;
        public string TerhSzlaNev;
        public string TerhSzlaDev;
        /// <summary>
        /// The value "S" makes AddRecord emit SvcLvl/Cd SEPA and ChrgBr SLEV; any other nonblank
        /// value is written into SvcLvl/Prtry.
        /// </summary>
        public string RogzMod;
        /// <summary>
        /// Kedvezményezett neve Name of receiver
        /// </summary>
        public string CVall;
        /// <summary>
        /// Kedvezményezett számlájának típusa Type of the receiver's account
        /// </summary>
        public string Forma;
        /// <summary>
        /// Kedvezményezett országkódja Country code of the receiver
        /// </summary>
        public string OrszKod;
        /// <summary>
        /// Kedvezményezett számlaszáma Account number of the receiver
        /// </summary>
        public string CVallNr;
        /// <summary>
        /// Kedvezményezett címe Address of the receiver
        /// </summary>
        public string CVallC;
        public string Devnem;
        public string CTxt;
        public string BankOrsz;
        public string BankN;
        public string Swift;
        public string BankC;
        /// <summary>
        /// Készletaztonosító típus Type of Remittance information
        /// </summary>
        public string UtTipus;
        /// <summary>
        /// Készletazonosító Remittance Information
        /// </summary>
        public string BankAzon;
        public string LBNev;
        public string LBCim;
        public string LBSwift;
        public string LBSzla;
        public string FaxNr;
        public string EMail;
        public string CIBKozl;
        public string OkmAzon;
        public string FizIg;
        /// <summary>
        /// AddRecord maps "0", "1" and "2" to InstrPrty HIGH, NORM and T+2; any other value,
        /// including null, adds no InstrPrty.
        /// </summary>
        public string TeljNap;
        public string Jutalek;
        public string JutSzla;
        public string SzlaDev;
        public string CelSzlaTip;
        public string CBizSzam;
        public string TetAtutNeve;
        public string Koltseg;
        public string AtutAzonTip;
        public string AtutAzon;
        public string RecordKulcs;
        public string CAtutAzonTip;
        public string CAtutAzon;
        public string CTenyFizetoNev;
        public string CTenyFizetoAzonTip;
        public string CTenyFizetoAzon;
        public string CKedvAzonTip;
        public string CKedvAzon;
        public string CTenyKedvNev;
        public string CTenyKedvAzonTip;
        public string CTenyKedvAzon;
        public string JogCimKod;
        public string KatJogCimKod;
        public string StKozlRef;
        public string StKozlIss;
        public string InstructionID;
        public string TeljFizIg;
        /// <summary>
        /// When nonblank and different from Devnem, Osszeg is written as an EqvtAmt in this
        /// currency and Devnem becomes CcyOfTrf.
        /// </summary>
        public string DevOssz;
        /// <summary>
        /// Prefix for PmtInfId; when blank, the id is built from the clock and a random number
        /// instead.
        /// </summary>
        public string KotegAzon;
        public string Ugyintezo;
        /// <summary>
        /// Batch value date as yyyyMMdd; it is part of the batch key and becomes ReqdExctnDt, with
        /// today's date used when blank.
        /// </summary>
        public string KotegErteknap;
        public bool SMLevel;
        public bool SwiftM;
        public bool Befogadasi;
        public bool Teljesitesi;
        /// <summary>
        /// yyyyMMdd text that AddRecord converts into DateOfMaturity when nonblank.
        /// </summary>
        public string EsedNap;
        public double Osszeg;

        /// <summary>
        /// Running InstrId for the whole file, starting at 1 and never reset between batches.
        /// </summary>
        private int xmlAzon;
        /// <summary>
        /// Key of the open batch; it is null only before the first AddRecord, which is how
        /// AddRecord knows there is no earlier batch to close.
        /// </summary>
        private string xmlelozoszla = null;
        private string xmlelozojutszla = null;
        private string xmlelozokotegerteknap = null;
        /// <summary>
        /// File-wide transaction count; together with xmlsummaosszeg it fills GrpHdr NbOfTxs and
        /// CtrlSum in Close.
        /// </summary>
        private int xmlsummatetelszam;
        /// <summary>
        /// Count of the open batch; together with xmlkotegosszeg it is written into that batch's
        /// NbOfTxs and CtrlSum when the key changes or Close runs.
        /// </summary>
        private int xmlkotegtetelszam;
        /// <summary>
        /// Suffix counter for PmtInfId, advanced by PmtInfInfo only when a KotegAzon prefix is
        /// given, so prefixed ids run on across the whole file.
        /// </summary>
        private int xmlelozoazon = 1;
        private double xmlsummaosszeg;
        private double xmlkotegosszeg;
        /// <summary>
        /// Scratch reference to an element that still needs attributes or children after the cursor
        /// has moved on.
        /// </summary>
        private XmlElement ntmp;
        public XmlDocument xmlDoc;

        /// <summary>
        /// Export fájl neve
        /// </summary>
        private string fileName;

        /// <summary>
        /// When nonblank at Close, replaces the timestamp MsgId set in the constructor.
        /// </summary>
        public string GrpHdrMsgId { get; set; }
        /// <summary>
        /// When nonblank, its bytes from Ralvalix.StrToByteArray are written to the file ahead of
        /// the XML.
        /// </summary>
        public string KiegInfo { get; set; }
        
        /// <summary>
        /// This is a field rather than a property because CreatePmtInf passes it by ref, which C#
        /// does not allow for properties.
        /// </summary>
        public XmlElement XmlPmtInf;
        public XmlElement XmlCstmrCdtTrfInitn { get; set; }
        public XmlElement XmlGrpHdr { get; set; }
        public XmlElement XmlGrpHdrMsgId { get; set; }
        public PmtInfInfo XmlPmtInfInfo { get; set; }
        public XmlElement XmlCdtTrfTxInf { get; set; }
        /// <summary>
        /// The cursor that every helper without an explicit parent appends to; each overload
        /// differs in whether it moves it.
        /// </summary>
        public XmlElement SelectedElement{ get; set; }

        /// <summary>
        /// Creates the declaration, the Document root with its namespace attributes,
        /// CstmrCdtTrfInitn and GrpHdr; only the file name is kept, and nothing is written until
        /// Close.
        /// </summary>
        public XMLExporter(string fn)
        {
            fileName = fn;
            //Create document
            xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);
            //Create root element Document
            XmlElement rootNode = xmlDoc.CreateElement("Document");
            this.AddAtributes(new Dictionary<string, string>()
            {
                {"xmlns", "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03" },
                {"xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance" }
            }, rootNode);
			xmlDoc.AppendChild(rootNode);
            ////Create child element CstmrCdtTrfInitn
            XmlCstmrCdtTrfInitn = xmlDoc.CreateElement("CstmrCdtTrfInitn");
            rootNode.AppendChild(XmlCstmrCdtTrfInitn);
            SelectedElement = XmlCstmrCdtTrfInitn;
            //Create child elemenet GrpHdr
            CreateGrpHdr();
            // The overload with a parent leaves GrpHdr selected, so CreDtTm on the next line also
            // lands in GrpHdr, right after MsgId.
            XmlGrpHdrMsgId = CreateNodeWithInnerText("MsgId", DateTime.Now.ToString("yyyyMMddHHmmss"), XmlGrpHdr);
            CreateNodeWithInnerText("CreDtTm", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            xmlAzon = 1;
        }

        /// <summary>
        /// GrpHdr is appended before any PmtInf can exist, so it stays ahead of every batch under
        /// CstmrCdtTrfInitn.
        /// </summary>
        private void CreateGrpHdr()
        {
            XmlGrpHdr = xmlDoc.CreateElement("GrpHdr");
            this.XmlCstmrCdtTrfInitn.AppendChild(XmlGrpHdr);
        }
        
        /// <summary>
        /// Creation of the payment informations
        /// </summary>
        public void CreatePmtInf(string azon = null)
        {
            // Starts a batch: PmtInf is appended and selected, then PmtInfInfo adds PmtInfId,
            // PmtMtd and empty NbOfTxs and CtrlSum placeholders, so later cursor-based elements
            // follow them.
            XmlPmtInf = xmlDoc.CreateElement("PmtInf");
            XmlCstmrCdtTrfInitn.AppendChild(XmlPmtInf);
            SelectedElement = XmlPmtInf;
            XmlPmtInfInfo = new PmtInfInfo(ref this.XmlPmtInf, ref this.xmlDoc, this, azon);
        }

        /// <summary>
        /// Closing the payment infos
        /// </summary>
        public void ClosePmtInf(string nbOfTxs, string ctrlSum)
        {
            // Fills the placeholders of the most recent batch only; calling it before any
            // CreatePmtInf throws, because XmlPmtInfInfo is still null.
            this.SetInnerText(nbOfTxs, XmlPmtInfInfo.NbOfTxs);
            this.SetInnerText(ctrlSum, XmlPmtInfInfo.CtrlSum);
        }

        /// <summary>
        /// Creation of Payment Transaction Information
        /// </summary>
        public void CreateCdtTrfTxInf()
        {
            // The transaction goes under the current PmtInf whatever the cursor is, and becomes
            // the cursor for the record's first elements.
            XmlCdtTrfTxInf = this.xmlDoc.CreateElement("CdtTrfTxInf");
            this.XmlPmtInf.AppendChild(XmlCdtTrfTxInf);
            SelectedElement = XmlCdtTrfTxInf;
        }

        /// <summary>
        /// Clear all fields in class
        /// </summary>
        public void Clear()
        {
            // Every field AddRecord reads is reset here to an empty string rather than null, so
            // its Equals and Trim calls don't throw; batch counters, totals and the document are
            // untouched, so it can run between records.
            TerhSzlaTip = String.Empty;
            TerhSzla = String.Empty;
            CVall = String.Empty;
            Forma = String.Empty;
            OrszKod = String.Empty;
            CVallNr = String.Empty;
            CVallC = String.Empty;
            Devnem = String.Empty;
            DevOssz = String.Empty;
            CTxt = String.Empty;
            BankOrsz = String.Empty;
            BankN = String.Empty;
            Swift = String.Empty;
            BankC = String.Empty;
            UtTipus = String.Empty;
            BankAzon = String.Empty;
            LBNev = String.Empty;
            LBCim = String.Empty;
            LBSwift = String.Empty;
            LBSzla = String.Empty;
            FaxNr = String.Empty;
            EMail = String.Empty;
            CIBKozl = String.Empty;
            OkmAzon = String.Empty;
            FizIg = String.Empty;
            TeljNap = String.Empty;
            Jutalek = String.Empty;
            JutSzla = String.Empty;
            CelSzlaTip = String.Empty;
            TetAtutNeve = String.Empty;
            SMLevel = false;
            SwiftM = false;
            Befogadasi = false;
            Teljesitesi = false;
            EsedNap = String.Empty;
            Osszeg = 0;
            CBizSzam = String.Empty;
            AtutAzonTip = String.Empty;
            AtutAzon = String.Empty;
            RogzMod = String.Empty;
            Koltseg = String.Empty;
            KotegErteknap = String.Empty;
            TeljFizIg = String.Empty;
            KotegAzon = String.Empty;
            Ugyintezo = String.Empty;
        }

        /// <summary>
        /// Add a new transaction
        /// </summary>
        public void AddRecord()
        {
            string chargebearer = string.Empty;

            // A new batch starts when TerhSzla, JutSzla or KotegErteknap differs from the open
            // batch, and only consecutive records group, so keys A, A, B, A give three batches. On
            // the first call the stored keys are null, so Equals is false. All three fields must
            // be non-null.
            if (!TerhSzla.Equals(xmlelozoszla) || !JutSzla.Equals(xmlelozojutszla) ||
            (!KotegErteknap.Equals(xmlelozokotegerteknap)))
            {
                // Skipped on the first record, when no batch exists; otherwise the finished batch
                // gets its count and sum before the counters reset.
                if (xmlelozoszla != null)
                {
                    ClosePmtInf(xmlkotegtetelszam.ToString(), xmlkotegosszeg.ToString(Static.NumberFormat, Static.NumberCulture));
                }
                xmlelozoszla = this.TerhSzla;
                xmlelozojutszla = this.JutSzla;
                xmlelozokotegerteknap = this.KotegErteknap;
                xmlkotegtetelszam = 0;
                xmlkotegosszeg = 0;
                // CreatePmtInf leaves the new PmtInf selected, so ReqdExctnDt and Dbtr below are
                // appended to it in this order.
                CreatePmtInf(this.KotegAzon);
                if (!string.IsNullOrWhiteSpace(KotegErteknap))
                {
                    // ParseExact accepts only yyyyMMdd and throws FormatException for anything
                    // else; the date is rewritten as yyyy-MM-dd.
                    CreateNodeWithInnerText("ReqdExctnDt", DateTime.ParseExact(KotegErteknap, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd"));
                }
                else
                {
                    CreateNodeWithInnerText("ReqdExctnDt", DateTime.Today.ToString("yyyy-MM-dd"));
                }
                // The overload without a parent does not move the cursor, so PmtInf stays selected
                // for DbtrAcct.
                CreateNodesWithInnerText( new[] {"Dbtr","Nm" }, "?");
                if (!string.IsNullOrWhiteSpace(TerhSzla))
                {
                    // TerhSzlaTip must be non-null whenever TerhSzla is nonblank.
                    if (TerhSzlaTip.Equals("I"))
                    {
                        CreateNodesWithInnerText(new[] { "DbtrAcct", "Id", "IBAN" }, TerhSzla);
                    }
                    else
                    {
                        // CreateNode selects DbtrAcct, so Id/Othr/Id and the optional Tp/Prtry
                        // both become its children.
                        CreateNode("DbtrAcct");
                        CreateNodesWithInnerText(new[] { "Id", "Othr", "Id" }, TerhSzla);
                        if (!string.IsNullOrWhiteSpace(TerhSzlaTip))
                        {
                            CreateNodesWithInnerText(new[] { "Tp", "Prtry" }, TerhSzlaTip);
                        }
                    }
                }
                else
                {
                    // A blank TerhSzla still yields an empty DbtrAcct/Id/Othr/Id chain.
                    CreateNodes(new[] { "DbtrAcct", "Id", "Othr", "Id" });
                }
                // Appended straight to XmlPmtInf, but the new BIC element is left selected;
                // CreateCdtTrfTxInf later moves the cursor away.
                CreateNodesWithInnerText(new[] { "DbtrAgt", "FinInstnId", "BIC"}, "CIBHHUHBXXX", this.XmlPmtInf);
                if (!string.IsNullOrWhiteSpace(JutSzla))
                {
                    string akkjutszla = string.Empty;
                    // Only a 13-character TerhSzla lets JutSzla be completed from it. Example:
                    // TerhSzla ABCD123456XYZ with the 7-character JutSzla EFGH789 inserts
                    // characters 4 to 9, 123456, at position 4, giving EFGH123456789. JutSzla 999
                    // gives ABCD123456999 instead. Any other TerhSzla length passes JutSzla
                    // through unchanged.
                    if (TerhSzla.Length != 13)
                    {
                        akkjutszla = JutSzla;

                    }
                    else
                    {
                        if (JutSzla.Length == 7)
                            akkjutszla = JutSzla.Insert(4, TerhSzla.Substring(4, 6));
                        else
                            akkjutszla = TerhSzla.Substring(0, 10) + JutSzla;
                    }
                    CreateNodesWithInnerText(new[] { "ChrgsAcct", "Id", "Othr", "Id" }, akkjutszla, this.XmlPmtInf);
                }
            }

            CreateCdtTrfTxInf();
            // Counted for both the open batch and the file totals.
            xmlkotegtetelszam++;
            xmlsummatetelszam++;
            // CreateNode selects PmtId, so InstrId, EndToEndId and any DateOfMaturity below are
            // all appended inside it.
            CreateNode("PmtId");
            CreateNodeWithInnerText("InstrId", xmlAzon.ToString());
            CreateNodeWithInnerText("EndToEndId","NOTPROVIDED");
            xmlAzon++;
            if (!string.IsNullOrWhiteSpace(EsedNap))
            {
                CreateNodeWithInnerText("DateOfMaturity", DateTime.ParseExact(EsedNap, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd"));
            }
            if (!string.IsNullOrWhiteSpace(TeljNap) || !string.IsNullOrWhiteSpace(RogzMod) || !string.IsNullOrWhiteSpace(UtTipus))
            {
                // PmtTpInf is created only when one of the three fields is nonblank; it is
                // appended to the transaction and selected, so InstrPrty, SvcLvl and LclInstrm
                // become its children.
                CreateNode("PmtTpInf", this.XmlCdtTrfTxInf);
                switch (TeljNap)
                {
                    case "0": CreateNodeWithInnerText("InstrPrty", "HIGH"); break;
                    case "1": CreateNodeWithInnerText("InstrPrty", "NORM"); break;
                    case "2": CreateNodeWithInnerText("InstrPrty", "T+2"); break;
                }
                if (!string.IsNullOrWhiteSpace(RogzMod))
                {
                    if (RogzMod.Equals("S"))
                    {
                        CreateNodesWithInnerText(new[] { "SvcLvl", "Cd" }, "SEPA");
                    }
                    else
                    {
                        CreateNodesWithInnerText(new[] { "SvcLvl", "Prtry" }, RogzMod);
                    }
                }
                if (!string.IsNullOrEmpty(UtTipus))
                {
                    CreateNodesWithInnerText(new[] { "LclInstrm", "Prtry" }, UtTipus);
                }
            }
            // Amt is selected, so either EqvtAmt or InstdAmt is placed inside it.
            CreateNode("Amt",this.XmlCdtTrfTxInf);
            // Example: Devnem EUR with DevOssz HUF gives Amt/EqvtAmt containing Amt Ccy=HUF
            // holding Osszeg, and CcyOfTrf EUR, since CreateNode selects EqvtAmt. A blank DevOssz,
            // or one equal to Devnem, gives Amt/InstdAmt Ccy=Devnem.
            if (!string.IsNullOrWhiteSpace(DevOssz) && !DevOssz.Equals(Devnem))
            {
                CreateNode("EqvtAmt");
                ntmp = CreateNodeWithInnerText("Amt", Osszeg.ToString(Static.NumberFormat, Static.NumberCulture));
                this.AddAtributes(new Dictionary<string, string>()
                {
                    {"Ccy", DevOssz }
                }, ntmp);
                CreateNodeWithInnerText("CcyOfTrf", Devnem);                
            }
            else
            {
                ntmp = CreateNodeWithInnerText("InstdAmt", Osszeg.ToString(Static.NumberFormat, Static.NumberCulture));
                this.AddAtributes(new Dictionary<string, string>()
                {
                    {"Ccy", Devnem }
                }, ntmp);                
            }
            // Both totals add Osszeg as given, with no currency conversion, so mixed currencies
            // sum as plain numbers.
            xmlsummaosszeg += Osszeg;
            xmlkotegosszeg += Osszeg;
            // SEPA orders always get SLEV. Otherwise SHA maps to SHAR, OUR and DEB to DEBT, BEN and
            // CRE to CRED, and any other cost code leaves ChrgBr empty. RogzMod must be non-null.
            if (RogzMod.Equals("S"))
            {
                chargebearer = "SLEV";
            }
            else
            {
                switch (Koltseg)
                {
                    case "SHA": chargebearer = "SHAR"; break;
                    case "OUR":
                    case "DEB": chargebearer = "DEBT"; break;
                    case "BEN":
                    case "CRE": chargebearer = "CRED"; break;
                }
            }
            // The overload with a parent reselects the transaction, which the intermediary block
            // below relies on.
            CreateNodeWithInnerText("ChrgBr", chargebearer, this.XmlCdtTrfTxInf);
            if (!string.IsNullOrWhiteSpace(LBSwift) || !string.IsNullOrWhiteSpace(LBNev) || !string.IsNullOrWhiteSpace(LBCim))
            {
                // CreateNodes appends IntrmyAgt1/FinInstnId under the transaction without moving
                // the cursor, so its result is assigned to SelectedElement to put BIC, Nm and
                // PstlAdr inside FinInstnId.
                this.SelectedElement = CreateNodes(new[] { "IntrmyAgt1", "FinInstnId" });
                if (!string.IsNullOrWhiteSpace(LBSwift))
                {
                    CreateNodeWithInnerText("BIC", LBSwift);
                }
                if (!string.IsNullOrWhiteSpace(LBNev))
                {
                    CreateNodeWithInnerText("Nm", LBNev);
                }
                if(!string.IsNullOrWhiteSpace(LBCim))
                {
                    CreateNodesWithInnerText(new[] { "PstlAdr", "AdrLine" }, LBCim);
                }
            }
            if (!string.IsNullOrWhiteSpace(LBSzla))
            {
                // Leaves the innermost Id selected; the CdtrAgt block names its parent explicitly,
                // so it is unaffected.
                CreateNodesWithInnerText(new[] { "IntrmyAgt1Acct", "Id", "Othr", "Id" }, LBSzla, this.XmlCdtTrfTxInf);
            }
            if (!string.IsNullOrWhiteSpace(Swift) || !string.IsNullOrWhiteSpace(BankN) || !string.IsNullOrWhiteSpace(BankOrsz) || !string.IsNullOrWhiteSpace(BankC) || !string.IsNullOrWhiteSpace(BankAzon))
            {
                // ntmp keeps FinInstnId because creating PstlAdr moves the cursor, and Othr/Id for
                // BankAzon must still go into FinInstnId.
                ntmp = SelectedElement = CreateNodes(new[] { "CdtrAgt", "FinInstnId" }, this.XmlCdtTrfTxInf);
                if (!string.IsNullOrWhiteSpace(Swift))
                {
                    CreateNodeWithInnerText("BIC", Swift);
                }
                if (!string.IsNullOrWhiteSpace(BankN))
                {
                    CreateNodeWithInnerText("Nm", BankN);
                }
                if (!string.IsNullOrWhiteSpace(BankOrsz) || !string.IsNullOrWhiteSpace(BankC))
                {
                    CreateNode("PstlAdr");
                    if (!string.IsNullOrWhiteSpace(BankOrsz))
                    {
                        CreateNodeWithInnerText("Ctry", BankOrsz);
                    }
                    if (!string.IsNullOrWhiteSpace(BankC))
                    {
                        CreateNodeWithInnerText("AdrLine", BankC);
                    }
                }
                if (!string.IsNullOrWhiteSpace(BankAzon))
                {
                    CreateNodesWithInnerText(new[] { "Othr", "Id" }, BankAzon, ntmp);
                }
            }
            // The blocks above may leave the cursor deep inside an agent or account element, so it
            // goes back to the transaction.
            SelectedElement = this.XmlCdtTrfTxInf;
            // Cdtr and its PstlAdr are always written, even when every address field is blank;
            // CVall must be non-null, because its value is trimmed.
            CreateNode("Cdtr");
            CreateNodeWithInnerText("Nm",CVall);
            CreateNode("PstlAdr");
            if (!string.IsNullOrWhiteSpace(OrszKod))
            {
                CreateNodeWithInnerText("Ctry", OrszKod);
            }
            if (!string.IsNullOrWhiteSpace(CVallC))
            {
                CreateNodeWithInnerText("AdrLine",CVallC);
            }
            // Reset because PstlAdr under Cdtr is still selected.
            SelectedElement = this.XmlCdtTrfTxInf;
            CreateNode("CdtrAcct");
            // Forma must be non-null; "I" gives Id/IBAN, anything else gives Id/Othr/Id, plus
            // Tp/Prtry when Forma is nonblank.
            if (Forma.Equals("I"))
            {
                CreateNodesWithInnerText(new[] { "Id", "IBAN" }, CVallNr);
            }
            else
            {
                CreateNodesWithInnerText(new[] { "Id", "Othr", "Id" }, CVallNr);
                if (!string.IsNullOrWhiteSpace(Forma))
                {
                    CreateNodesWithInnerText(new[] { "Tp", "Prtry" }, Forma);
                }
            }
            // Each remittance-location option below yields its own RltdRmtInf element, so up to
            // five can appear in one transaction.
            SelectedElement = this.XmlCdtTrfTxInf;
            if (!string.IsNullOrWhiteSpace(TeljFizIg))
            {
                CreateNodesWithInnerText(new[] { "RltdRmtInf", "RmtLctnLang" }, TeljFizIg);
            }
            if (SMLevel)
            {
                CreateNodesWithInnerText(new[] { "RltdRmtInf", "RmtLctnMtd" }, "POST");
            }
            // The new RltdRmtInf is selected, so the method and address go into it; the e-mail and
            // SWIFT blocks name the transaction as parent again, so they don't nest inside it.
            if (!string.IsNullOrWhiteSpace(FaxNr))
            {
                CreateNode("RltdRmtInf", this.XmlCdtTrfTxInf);
                CreateNodeWithInnerText("RmtLctnMtd", "FAXI");
                CreateNodeWithInnerText("RmtLctnElctrncAdr", FaxNr);
            }
            if (!string.IsNullOrWhiteSpace(EMail))
            {
                CreateNode("RltdRmtInf", this.XmlCdtTrfTxInf);
                CreateNodeWithInnerText("RmtLctnMtd", "EMAL");
                CreateNodeWithInnerText("RmtLctnElctrncAdr", EMail);
            }
            if (SwiftM)
            {
                CreateNodesWithInnerText(new[] { "RltdRmtInf", "RmtLctnMtd" }, "SWFT", this.XmlCdtTrfTxInf);
            }
            // RmtInf appears only when at least one of the four fields is nonblank; CreateNode
            // selects it, then CIBInf is selected for its own children.
            if(!(string.IsNullOrWhiteSpace(CTxt)&&string.IsNullOrWhiteSpace(Ugyintezo)&&string.IsNullOrWhiteSpace(OkmAzon)&&string.IsNullOrWhiteSpace(CIBKozl)))
            {
                CreateNode("RmtInf", this.XmlCdtTrfTxInf);
                if (!string.IsNullOrWhiteSpace(CTxt))
                {
                    CreateNodeWithInnerText("Ustrd", CTxt);
                }
                if (!string.IsNullOrWhiteSpace(Ugyintezo) || !string.IsNullOrWhiteSpace(OkmAzon) || !string.IsNullOrWhiteSpace(CIBKozl))
                {
                    CreateNode("CIBInf");
                    if (!string.IsNullOrWhiteSpace(OkmAzon))
                    {
                        CreateNodeWithInnerText("DocId", OkmAzon);
                    }
                    if (!string.IsNullOrWhiteSpace(Ugyintezo))
                    {
                        CreateNodeWithInnerText("Remitter", Ugyintezo); 
                    }
                    if (!string.IsNullOrWhiteSpace(CIBKozl))
                    {
                        CreateNodeWithInnerText("CIBCmnt", CIBKozl); 
                    }
                }
            }
        }

        /// <summary>
        /// Create node in selectedElement
        /// </summary>
        public XmlElement CreateNode(string nodeName)
        {
            // Appends under the cursor and moves the cursor to the new node, so repeated calls
            // build a nested chain; it throws when nothing is selected.
            XmlElement node = xmlDoc.CreateElement(nodeName);
            SelectedElement.AppendChild(node);
            SelectedElement = node;
            return node;
        }

        /// <summary>
        /// Create node as child of specified parent
        /// </summary>
        public XmlElement CreateNode(string nodeName, XmlNode parentElement)
        {
            // Works like the overload above, but appends to the given parent whatever the cursor
            // was.
            XmlElement node = xmlDoc.CreateElement(nodeName);
            parentElement.AppendChild(node);
            SelectedElement = node;
            return node;
        }
        /// <summary>
        /// Create a detached node and select it
        /// </summary>
        public XmlElement CreateNode(string nodeName, string xPath)
        {
            // The element is created but not attached to the document and becomes the cursor, so
            // later cursor-based calls build a detached subtree until it is appended elsewhere.
            XmlElement node = xmlDoc.CreateElement(nodeName);
            SelectedElement = node;
            return node;
        }

        /// <summary>
        /// Create a node with a name and inner text to the current selected element
        /// </summary>
        public XmlElement CreateNodeWithInnerText(string nodeName, string value)
        {
            // Appends under the cursor without moving it, so consecutive calls produce siblings;
            // the value is trimmed, and a null value throws NullReferenceException.
            XmlElement node = xmlDoc.CreateElement(nodeName);
            node.InnerText = value.Trim();
            SelectedElement.AppendChild(node);
            return node;
        }

        /// <summary>
        /// Create a node with a name and inner text to the specified element
        /// </summary>
        public XmlElement CreateNodeWithInnerText(string nodeName, string value, XmlElement parentElement)
        {
            XmlElement node = xmlDoc.CreateElement(nodeName);
            node.InnerText = value.Trim();
            parentElement.AppendChild(node);
            // Selects the parent, not the new node, so the next cursor-based call adds a sibling
            // of it.
            SelectedElement = parentElement;
            return node;
        }

        /// <summary>
        /// Create nodes with names specified as parameter under the selected element and return the innermost one
        /// </summary>
        public XmlElement CreateNodes(string[] nodeNames)
        {
            // Builds the chain under the cursor and returns its innermost node without moving the
            // cursor; it returns null when nothing is selected, and the cursor itself for an empty
            // array.
            XmlElement e = SelectedElement;
            if (SelectedElement != null)
            {
                foreach (string s in nodeNames)
                {
                    XmlElement n = xmlDoc.CreateElement(s);
                    e.AppendChild(n);
                    e = n;
                }
                return e;
            }
            return null;
        }

        /// <summary>
        /// Create node as child of specified parent node
        /// </summary>
        public XmlElement CreateNodes(string[] nodeNames, XmlElement parentElement)
        {
            // Moves the cursor to the innermost new node; with an empty array nothing is created
            // and parentElement itself becomes selected.
            foreach (string s in nodeNames)
            {
                XmlElement node = xmlDoc.CreateElement(s);
                parentElement.AppendChild(node);
                parentElement = node;
            }
            SelectedElement = parentElement;
            return parentElement;
        }

        public void CreateNodes(string[] nodeNames, string xPath)
        {

        }

        /// <summary>
        /// Create nodes with names and with a value specified as parameter
        /// </summary>
        public XmlElement CreateNodesWithInnerText(string[] nodeNames, string value)
        {
            // Leaves the cursor unchanged; with an empty array the text goes onto the selected
            // element itself, replacing its existing children.
            XmlElement e = SelectedElement;
            foreach (string s in nodeNames)
            {
                XmlElement n = xmlDoc.CreateElement(s);
                e.AppendChild(n);
                e = n;
            }
            e.InnerText = value.Trim();
            return e;

        }
        /// <summary>
        /// Create node as child of specified parent node and allocate value into node
        /// </summary>
        public XmlElement CreateNodesWithInnerText(string[] nodeNames, string value, XmlElement parentElement)
        {
            // Unlike the overload above, this one selects the innermost new node.
            foreach (string s in nodeNames)
            {
                XmlElement node = xmlDoc.CreateElement(s);
                parentElement.AppendChild(node);
                parentElement = node;
            }
            parentElement.InnerText = value.Trim();
            this.SelectedElement = parentElement;
            return parentElement;
        }
        /// <summary>
        /// Place a value or InnerText into selected element
        /// </summary>
        public bool SetInnerText(string value)
        {
            // Setting InnerText replaces any child nodes of the selected element.
            if (SelectedElement != null)
            {
                SelectedElement.InnerText = value.Trim();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Place a value or InnerText into specified element
        /// </summary>
        public void SetInnerText(string value, XmlElement element)
        {
            element.InnerText = value.Trim();
        }

        /// <summary>
        /// Add attributes
        /// </summary>
        public void AddAtributes(Dictionary<string, string> attributes, XmlElement element)
        {
            // SetAttribute overwrites an attribute of the same name, so a later call for the same
            // name wins.
            foreach (KeyValuePair<string, string> item in attributes)
            {
                element.SetAttribute(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Add attributes
        /// </summary>
        public bool AddAtributes(Dictionary<string, string> attributes)
        {
            if (SelectedElement != null)
            {
                foreach (KeyValuePair<string, string> item in attributes)
                {
                    SelectedElement.SetAttribute(item.Key, item.Value);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Select an element
        /// </summary>
        public void SelectElement(XmlElement element)
        {
            SelectedElement = element;
        }

        /// <summary>
        /// Select an element
        /// </summary>
        public XmlElement SelectElement(string xPath)
        {
            // SelectSingleNode returns the first match. When there is no match, or the match is
            // not an element, SelectedElement becomes null: SetInnerText and AddAtributes then
            // return false, CreateNodes returns null, and the other cursor-based helpers throw.
            XmlNode node = xmlDoc.SelectSingleNode(xPath);
            SelectedElement = node as XmlElement;
            return SelectedElement;
        }

        /// <summary>
        /// Close XML
        /// </summary>
        public void Close()
        {
            // Selecting GrpHdr appends NbOfTxs, CtrlSum and InitgPty after MsgId and CreDtTm. The
            // last batch is closed here because AddRecord closes a batch only when the next one
            // starts, so at least one AddRecord call must come before Close.
            SelectedElement = XmlGrpHdr;
            CreateNodeWithInnerText("NbOfTxs", xmlsummatetelszam.ToString());
            CreateNodeWithInnerText("CtrlSum", xmlsummaosszeg.ToString(Static.NumberFormat, Static.NumberCulture));
            CreateNodesWithInnerText(new[] { "InitgPty", "Nm" }, "BTXMLKonverter");
            ClosePmtInf(xmlkotegtetelszam.ToString(), xmlkotegosszeg.ToString(Static.NumberFormat, Static.NumberCulture));
            if (!string.IsNullOrWhiteSpace(GrpHdrMsgId))
            {
                XmlGrpHdrMsgId.InnerText = GrpHdrMsgId;
            }

            using (var fstream = Ralvalix.GetFileStream(fileName, RalvalixBT.FileMode.Create, RalvalixBT.FileAccess.Write, RalvalixBT.FileShare.None))
            {
                // The KiegInfo bytes go to the stream before Save, so they come before the XML
                // declaration in the file.
                if (!string.IsNullOrWhiteSpace(KiegInfo))
                {
                    var bw = new BinaryWriter(fstream);
                    bw.Write(Ralvalix.StrToByteArray(KiegInfo));
                }
                xmlDoc.Save(fstream);
            }
        }

        /// <summary>
        /// Class describes Payment Instruction Information
        /// </summary>
        public class PmtInfInfo
        {
            // One generator for all batches: a new one per batch is seeded from the clock, so
            // batches created in quick succession would get the same suffix.
            private static readonly Random rand = new Random();
            public XmlElement NbOfTxs { get; set; }
            public XmlElement CtrlSum { get; set; }
            /// <summary>
            /// As a nested class it can read and advance the exporter's private xmlelozoazon.
            /// Example: with azon K, the first prefixed batch gets PmtInfId K1 and the next K2.
            /// Without azon, the id is the current time as yyyyMMddHHmmss- followed by a number
            /// from 100000 to 999998.
            /// </summary>
            public PmtInfInfo (ref XmlElement element, ref XmlDocument xmlDoc, XMLExporter xml ,string azon = null)
            {
                XmlElement elem = xmlDoc.CreateElement("PmtInfId");
                if (!string.IsNullOrEmpty(azon))
                {
                    elem.InnerText = azon + xml.xmlelozoazon.ToString();
                    xml.xmlelozoazon++;
                }
                else
                {
                    elem.InnerText = DateTime.Now.ToString("yyyyMMddHHmmss-") + rand.Next(100000, 999999).ToString();
                }
                element.AppendChild(elem);
                XmlElement elem2 = xmlDoc.CreateElement("PmtMtd");
                elem2.InnerText = "TRF";
                element.AppendChild(elem2);
                // NbOfTxs and CtrlSum stay empty here and are kept as properties, so ClosePmtInf
                // can fill them once the batch is complete; they follow PmtInfId and PmtMtd inside
                // PmtInf.
                NbOfTxs = xmlDoc.CreateElement("NbOfTxs");
                CtrlSum = xmlDoc.CreateElement("CtrlSum");
                element.AppendChild(NbOfTxs);
                element.AppendChild(CtrlSum);
            }
        }
    }
}
