/*
 * Copies the payload files listed in the bootstrapper application data from the payload directory
 * into a chosen folder, keeping their relative paths. Each public method builds a list of names
 * from PayloadNames, filtered for all payloads, the driver folders or the mup.xml descriptor. It
 * hands that list to Copy, which returns 0 on success or a Win32-style error code.
 */
namespace Extraction
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Intel;
    using Intel.Deployment.Package;

    /// <summary>
    ///     Extracts the payloads (WixPayloadProperties/@Name) from the folder of the original setup,
    ///     keeping their relative paths.
    /// </summary>
    public class ExtractionEngine : IExtractionEngine
    {
        /// <summary>
        /// Used when the selection is empty, which is reported the same way as a missing file.
        /// </summary>
        private const int FileNotFound = 2;

        private static readonly XNamespace BootstrapperApplicationData = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        public int Extract(Folder folder)
        {
            return Copy(folder, PayloadNames());
        }

        public int ExtractInf(Folder folder)
        {
            var names = PayloadNames();

            // A driver is the folder of its INF file with everything in it (.sys, .cat, ...).
            var driverFolders = names
                .Where(name => ".inf".Equals(Path.GetExtension(name), StringComparison.OrdinalIgnoreCase))
                .Select(Path.GetDirectoryName)
                .ToList();

            // A payload is kept when its directory equals the directory of any INF, ignoring case.
            // For example, Drv\a.inf keeps Drv\a.sys but not Drv\Sub\b.sys.
            return Copy(folder, names.Where(name => driverFolders.Contains(Path.GetDirectoryName(name), StringComparer.OrdinalIgnoreCase)).ToList());
        }

        public int ExtractMup(Folder folder)
        {
            return Copy(folder, PayloadNames().Where(name => "mup.xml".Equals(Path.GetFileName(name), StringComparison.OrdinalIgnoreCase)).ToList());
        }

        private static List<string> PayloadNames()
        {
            // Payload names are relative paths written with '\'.
            return XDocument.Load(SetupApplicationFiles.BootstrapperAppDataFile).Root
                .Elements(BootstrapperApplicationData + "WixPayloadProperties")
                .Select(row => ((string)row.Attribute("Name"))?.Replace('\\', Path.DirectorySeparatorChar))
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        private static int Copy(Folder folder, List<string> names)
        {
            if (folder.Path == null)
            {
                Log.WriteException("No extraction folder was given.");
                return Win32Error.InvalidCommandLine;
            }

            if (names.Count == 0)
            {
                Log.WriteException("The bundle holds no files to extract.");
                return FileNotFound;
            }

            try
            {
                // The first failure stops the loop and leaves the files already copied in place.
                foreach (var name in names)
                {
                    var target = Path.Combine(folder.Path, name);

                    // Creating the target's directory first lets nested relative paths be copied,
                    // and overwrite is true, so existing files are replaced.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(Path.Combine(SetupApplicationFiles.PayloadDirectory, name), target, true);
                    Log.WriteLine($"Extracted: {target}");
                }
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                Log.WriteException(e);

                // The low 16 bits of an I/O error's HRESULT are its Win32 code (2 not found, 5 denied, ...).
                return e.HResult & 0xFFFF;
            }

            return 0;
        }
    }
}
