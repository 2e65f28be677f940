namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// The input layouts. SettingsWrite stores the name and SettingsRead parses it back.
    /// </summary>
    public enum Tipus
    {
        CIB,
        MT100,
        IEB,
        Automata
    }

    /// <summary>
    /// The outcome that FileImportFinishedEvent carries.
    /// </summary>
    public enum ConvertResult
    {
        Success,
        SourceFileCannotBeOpenedError,
        DestinationFileCannotBeOpenedError,
        SourceFileError,
        SourceFileCannotBeDeletedError
    }
}
