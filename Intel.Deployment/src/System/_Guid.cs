namespace System
{
    public static class _Guid
    {
        /// <summary>
        /// The registry form of a GUID: braces and upper case, e.g. {D4A62EA1-917D-4EC6-A723-1133D7DB38C0}.
        /// </summary>
        public static string Format(this Guid guid) => guid.ToString("B").ToUpperInvariant();
    }
}
