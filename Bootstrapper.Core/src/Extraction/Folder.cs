namespace Extraction
{
    /// <summary>
    ///     The folder to extract into; Path is null when none was given.
    /// </summary>
    public class Folder
    {
        public Folder(string path)
        {
            this.Path = path;
        }

        public string Path { get; }
    }
}
