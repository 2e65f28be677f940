/*
 * Reads the link time stamp out of the assembly file's PE header and returns it in a chosen time
 * zone, local by default.
 */
using System;
using System.IO;
using System.Reflection;

namespace BTXMLKonverter.WIN
{
    public static class AssemblyHelper
    {
        public static DateTime GetLinkerTime(this Assembly assembly, TimeZoneInfo target = null)
        {
            var filePath = assembly.Location;
            // Offset 60 of the DOS header holds the position of the PE header; the time stamp sits
            // 8 bytes after that position.
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;

            //https://learn.microsoft.com/en-us/windows/win32/debug/pe-format
            //Get a specific Data/Time from PE header: https://learn.microsoft.com/en-us/windows/win32/debug/pe-format#coff-file-header-object-and-image

            var buffer = new byte[2048];

            // Only the first 2048 bytes are read, so the PE header must start inside them.
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                stream.Read(buffer, 0, 2048);

            var headerPos = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            var secondsSince1970 = BitConverter.ToInt32(buffer, headerPos + c_LinkerTimestampOffset);
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            dt = dt.AddSeconds(secondsSince1970);
            var tzi = target ?? TimeZoneInfo.Local;

            return TimeZoneInfo.ConvertTimeFromUtc(dt, tzi);
        }
    }
}
