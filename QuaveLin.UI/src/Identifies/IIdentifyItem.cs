namespace QuaveLin.UI.Identifies
{
    /// <summary>
    /// One field of the identify data.
    /// </summary>
    public interface IIdentifyItem
    {
        string Name { get; }

        string Value { get; }
    }
}
