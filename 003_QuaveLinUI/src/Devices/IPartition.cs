namespace QuaveLin.UI.Devices
{
    public interface IPartition
    {
        string FileSystem { get; }

        long FreeSpace { get; }

        Interfaces.IDevice LegacyDevice { get; }

        string Letter { get; }

        long Size { get; }

        double SizeGB { get; }

        long UsedSpace { get; }
    }
}
