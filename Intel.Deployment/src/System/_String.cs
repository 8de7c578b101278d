namespace System
{
    public static class _String
    {
        /// <summary>
        /// True for null, empty and white-space-only strings.
        /// </summary>
        public static bool IsBlank(string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// The string in double quotes, e.g. for one command-line argument that holds spaces.
        /// </summary>
        public static string WithQuotes(this string value) => "\"" + value + "\"";
    }
}
