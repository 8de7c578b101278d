using System;

namespace Intel.Deployment.Framework
{
    public static class PathComparer
    {
        /// <summary>
        /// Two null paths are equivalent, a null and a non-null path are not; otherwise the paths
        /// must be equal ignoring case.
        /// </summary>
        public static bool IsEquivalent(string path1, string path2) => string.Equals(path1, path2, StringComparison.OrdinalIgnoreCase);
    }
}
