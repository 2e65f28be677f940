using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RalvalixBT
{
    /// <summary>
    /// File, text and settings helpers. Raw text is held one char per byte (char code = byte
    /// value) until CodeToAktCode decodes it with the file's code page.
    /// </summary>
    public static class Ralvalix
    {
        private const char SorEscape = '\\';

        private static readonly Encoding ByteChars = Encoding.GetEncoding(28591);

        private static string localDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BTXMLKonverter");

        /// <summary>
        /// Code page number to the name that Encoding.GetEncoding takes.
        /// </summary>
        public static readonly Dictionary<int, string> CodePageNames = new Dictionary<int, string>()
        {
            { 1250, "windows-1250" },
            { 852, "ibm852" }
        };

        /// <summary>
        /// The folder of the program's own files, created when missing.
        /// </summary>
        public static string LocalDir
        {
            get
            {
                Directory.CreateDirectory(localDir);
                return localDir;
            }
            set { localDir = value; }
        }

        /// <summary>
        /// Reads the bytes from the current position through the next LF, and leaves the position
        /// right after that LF. rec gets them without the LF and a CR before it. Returns true when
        /// nothing was left to read (rec is then empty), false when a line was read.
        /// </summary>
        public static bool ReadLine(Stream stream, out string rec)
        {
            var sb = new StringBuilder();
            int b = stream.ReadByte();

            if (b < 0)
            {
                rec = string.Empty;
                return true;
            }

            while (b >= 0 && b != '\n')
            {
                sb.Append((char)b);
                b = stream.ReadByte();
            }

            if (b == '\n' && sb.Length > 0 && sb[sb.Length - 1] == '\r')
                sb.Length--;

            rec = sb.ToString();
            return false;
        }

        /// <summary>
        /// Decodes the bytes held in s, one per char, with the named code page.
        /// </summary>
        public static string CodeToAktCode(string codePageName, string s)
        {
            return Encoding.GetEncoding(codePageName).GetString(StrToByteArray(s));
        }

        /// <summary>
        /// Encodes s with the named code page into a string of one char per byte.
        /// </summary>
        public static string AktCodeToCode(string codePageName, string s)
        {
            return ByteChars.GetString(Encoding.GetEncoding(codePageName).GetBytes(s));
        }

        /// <summary>
        /// One byte per char: ISO-8859-1 maps each byte to the char of the same code.
        /// </summary>
        public static byte[] StrToByteArray(string s)
        {
            return ByteChars.GetBytes(s);
        }

        /// <summary>
        /// Throws FileNotFoundException for a missing file.
        /// </summary>
        public static FileInfo GetFileInfo(string path)
        {
            var fi = new System.IO.FileInfo(path);

            return new FileInfo()
            {
                Size = fi.Length,
                Name = fi.Name,
                FullName = fi.FullName,
                Time = fi.LastWriteTime
            };
        }

        /// <summary>
        /// System.IO's exceptions pass through unchanged; their message names the path.
        /// </summary>
        public static FileStream GetFileStream(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return new FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access, (System.IO.FileShare)share);
        }

        /// <summary>
        /// The n-th field, counted from 1, of s split at sep; empty where there is none.
        /// </summary>
        public static string StParam(string s, int n, char sep)
        {
            var fields = s.Split(sep);
            return n >= 1 && n <= fields.Length ? fields[n - 1] : string.Empty;
        }

        /// <summary>
        /// One settings value to one line: the escape char, CR and LF are escaped. Null gives an
        /// empty line.
        /// </summary>
        public static string SorCode(string value)
        {
            if (value == null)
                return string.Empty;

            return value.Replace(SorEscape.ToString(), "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Reverses SorCode.
        /// </summary>
        public static string SorDecode(string line)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == SorEscape && i + 1 < line.Length)
                {
                    i++;
                    switch (line[i])
                    {
                        case 'r': sb.Append('\r'); break;
                        case 'n': sb.Append('\n'); break;
                        default: sb.Append(line[i]); break;
                    }
                }
                else
                    sb.Append(line[i]);
            }

            return sb.ToString();
        }

        public static string ArrayListToStr(List<string> ar)
        {
            return string.Join("\r\n", ar);
        }

        public static List<string> StrToArrayList(string s)
        {
            return new List<string>(s.Split(new[] { "\r\n" }, StringSplitOptions.None));
        }

        /// <summary>
        /// Writes text, one byte per char, as the whole file. False on failure.
        /// </summary>
        public static bool WriteToFile(string text, string path)
        {
            try
            {
                File.WriteAllBytes(path, StrToByteArray(text));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file, one char per byte. False when it is missing or unreadable.
        /// </summary>
        public static bool ReadFromFile(out string text, string path)
        {
            try
            {
                text = ByteChars.GetString(File.ReadAllBytes(path));
                return true;
            }
            catch (Exception)
            {
                text = string.Empty;
                return false;
            }
        }
    }
}
