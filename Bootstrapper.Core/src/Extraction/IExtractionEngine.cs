namespace Extraction
{
    /// <summary>
    ///     Copies the bundle's payload files into a folder; each method returns 0 when done, else a
    ///     Win32 error code.
    /// </summary>
    public interface IExtractionEngine
    {
        /// <summary>All payload files.</summary>
        int Extract(Folder folder);

        /// <summary>The driver files only: the payloads in the folders that hold an INF file.</summary>
        int ExtractInf(Folder folder);

        /// <summary>The update package descriptor (mup.xml) only.</summary>
        int ExtractMup(Folder folder);
    }
}
