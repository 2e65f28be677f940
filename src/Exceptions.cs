/*
 * SourceFileException carries no message; CommandLineCheckException carries the localized text
 * that App prints.
 */
using System;

namespace BTXMLKonverter.WIN
{
    public class SourceFileException : Exception
    {
        public SourceFileException() : base()
        { }
    }

    public class CommandLineCheckException : Exception
    {
        public CommandLineCheckException(string msg) : base(msg) { }
    }
}
