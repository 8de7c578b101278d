using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Intel.Deployment.Framework
{
    /// <summary>
    /// Utility functions for launching applications or elevating scripts.
    /// </summary>
    public static class Launch
    {
        /// <summary>
        /// Launch Windows Explorer to expose a file or a folder.
        /// </summary>
        /// <param name="path">
        /// The path of a file or a folder to open. If the path is a file,
        /// then Windows Explorer will open the containing folder
        /// and highlight the file.
        /// </param>
        public static async Task Explorer(string path)
        {
            // Every failure, including a bad path or a failed process start, is logged and
            // swallowed, so callers never see an exception.
            try
            {
                if (File.Exists(path))
                {
                    Log.WriteLine("Opening folder containing: " + path);

                    // Process start runs on a worker thread so the caller is not blocked while the
                    // shell launches.
                    await Task.Run(() =>
                    {
                        using (Process explorer = new Process())
                        {
                            explorer.StartInfo.FileName = "explorer.exe";
                            // The /select switch opens the containing folder with the file
                            // highlighted; quoting keeps paths with spaces as one argument.
                            explorer.StartInfo.Arguments = "/select, " + path.WithQuotes();
                            explorer.StartInfo.UseShellExecute = true;

                            explorer.Start();
                        }
                    });
                }
                else
                {
                    var folder = path;

                    // A path that is neither an existing file nor folder falls back to its parent,
                    // e.g. a deleted file still opens the folder it was in.
                    if (false == Directory.Exists(folder))
                    {
                        // GetParent returns null at a root, which leaves folder null so the next
                        // check fails and the path is logged as not found.
                        folder = Directory.GetParent(folder)?.FullName;
                    }

                    if (Directory.Exists(folder))
                    {
                        Log.WriteLine("Opening folder: " + folder);

                        await Task.Run(() =>
                        {
                            using (Process explorer = new Process())
                            {
                                // With UseShellExecute and the open verb, the shell opens the
                                // folder itself in the file browser.
                                explorer.StartInfo.FileName = folder;
                                explorer.StartInfo.UseShellExecute = true;
                                explorer.StartInfo.Verb = "open";

                                explorer.Start();
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLine("Unable to find file or folder: " + path);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.WriteException(exception);
            }
        }
    }
}
