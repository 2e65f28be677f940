using System;

namespace RalvalixBT
{
    /// <summary>
    /// What the file list shows of one file. Name and Time are the sort keys of the main window.
    /// </summary>
    public class FileInfo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// Length in bytes, taken when the info is read.
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// Last write time.
        /// </summary>
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// The values are those of System.IO.FileMode, so a cast maps them.
    /// </summary>
    public enum FileMode
    {
        Create = System.IO.FileMode.Create,
        Open = System.IO.FileMode.Open
    }

    public enum FileAccess
    {
        Read = System.IO.FileAccess.Read,
        Write = System.IO.FileAccess.Write
    }

    public enum FileShare
    {
        None = System.IO.FileShare.None
    }
}
