using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using RalvalixBT;
using Xunit;

namespace BTXMLKonverter.WIN.Tests
{
    /// <summary>
    /// Makes source files and runs MainPageLogic.FileImport on them as App does.
    /// </summary>
    public static class Conversion
    {
        public static readonly XNamespace Pain = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";

        /// <summary>
        /// net48 has the code pages built in; .NET 10 needs the provider.
        /// </summary>
        [ModuleInitializer]
        internal static void RegisterCodePages()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// A new folder whose name holds hex digits only, so no path in it contains "xml" by chance.
        /// </summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A fixed-width line of the given length: spaces, with each value at its offset.
        /// </summary>
        public static string Line(int length, params (int Offset, string Value)[] fields)
        {
            var line = new StringBuilder(new string(' ', length));
            foreach (var field in fields)
            {
                line.Remove(field.Offset, field.Value.Length);
                line.Insert(field.Offset, field.Value);
            }
            return line.ToString();
        }

        /// <summary>
        /// Writes the lines in code page 1250, each ended by CRLF, into a new source file.
        /// </summary>
        public static string Source(params string[] lines)
        {
            var importFile = Path.Combine(NewFolder(), "in.txt");
            File.WriteAllBytes(importFile, Encoding.GetEncoding(1250).GetBytes(string.Join("\r\n", lines) + "\r\n"));
            return importFile;
        }

        /// <summary>
        /// The current culture is the language App.SetLang applies; the worker task inherits it.
        /// </summary>
        public static ConvertResult Run(string importFile, string exportFile, Tipus tipus, string lang = "hu-HU")
        {
            CultureInfo.CurrentCulture = new CultureInfo(lang);
            var mpl = new MainPageLogic()
            {
                ImportFile = importFile,
                ExportFile = exportFile,
                SelectedTipus = tipus,
                Encoding = Ralvalix.CodePageNames[1250]
            };
            var finished = new TaskCompletionSource<ConvertResult>();
            mpl.FileImportFinishedEvent += (sender, e) => finished.SetResult(e.Value);

            mpl.FileImport();

            Assert.True(finished.Task.Wait(TimeSpan.FromSeconds(30)));
            return finished.Task.Result;
        }

        /// <summary>
        /// Converts the lines into in.xml beside them and reads the XML written.
        /// </summary>
        public static XDocument ConvertToXml(Tipus tipus, string lang, params string[] lines)
        {
            var importFile = Source(lines);
            var exportFile = Path.ChangeExtension(importFile, ".xml");
            Assert.Equal(ConvertResult.Success, Run(importFile, exportFile, tipus, lang));
            return ReadXml(exportFile);
        }

        /// <summary>
        /// Reads the XML, past what stands in front of it (a header line, a BOM).
        /// </summary>
        public static XDocument ReadXml(string exportFile)
        {
            var bytes = File.ReadAllBytes(exportFile);
            var start = Array.IndexOf(bytes, (byte)'<');
            return XDocument.Load(new MemoryStream(bytes, start, bytes.Length - start));
        }

        public static string[] Values(this XContainer container, params string[] path)
        {
            return Elements(container, path).Select(e => e.Value).ToArray();
        }

        public static string[] Attributes(this XContainer container, string attribute, params string[] path)
        {
            return Elements(container, path).Select(e => (string)e.Attribute(attribute)).ToArray();
        }

        /// <summary>
        /// The elements at the end of the path, whose first name may stand at any depth.
        /// </summary>
        private static IEnumerable<XElement> Elements(XContainer container, string[] path)
        {
            var elements = container.Descendants(Pain + path[0]);
            foreach (var name in path.Skip(1))
                elements = elements.Elements(Pain + name);
            return elements;
        }
    }
}
