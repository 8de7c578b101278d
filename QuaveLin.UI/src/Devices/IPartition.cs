/*
 * Read-only details of one partition: letter, file system, size and free space.
 */
namespace QuaveLin.UI.Devices
{
    public interface IPartition
    {
        string FileSystem { get; }

        long FreeSpace { get; }

        string Letter { get; }

        long Size { get; }
    }
}
