using System;
using System.IO;

namespace Intel.Deployment.WindowsInstaller
{
    /// <summary>
    /// Folder properties in the form Windows Installer expects: a full path ending in one separator.
    /// </summary>
    public static class MsiProperties
    {
        public static string FormatPath(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public static bool IsPathMsiFormatted(string path)
        {
            return Path.IsPathRooted(path) && path.EndsWith(Path.DirectorySeparatorChar.ToString());
        }

        public static bool IsPathValidAndRooted(string path)
        {
            return IsPathValid(path) && Path.IsPathRooted(path);
        }

        /// <summary>
        /// True when the path, absolute or relative, can be resolved to a full path.
        /// </summary>
        public static bool IsPathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is PathTooLongException)
            {
                return false;
            }
        }
    }
}
