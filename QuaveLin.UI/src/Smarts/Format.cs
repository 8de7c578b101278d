namespace QuaveLin.UI.Smarts;

/// <summary>
/// Export formats; each name is both the file extension and the format given to the export tool.
/// </summary>
public enum Format
{
    json,
    csv,
    txt
}
