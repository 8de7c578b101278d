namespace Intel
{
    public static class Win32Error
    {
        public const int InvalidCommandLine = 1639;

        public const int RebootInitiated = 1641;

        public const int SuccessRestartRequired = 3010;

        /// <summary>
        /// True for the internet and HTTP client errors (12001-12192), judged on the low 16 bits so
        /// an HRESULT wrapping one counts too.
        /// </summary>
        public static bool IsHttpError(int error)
        {
            var code = error & 0xFFFF;
            return code >= 12001 && code <= 12192;
        }
    }
}
