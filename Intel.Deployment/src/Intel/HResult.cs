namespace Intel
{
    public static class HResult
    {
        public const int Ok = 0;

        /// <summary>
        /// Success codes are zero or positive; failures have the severity (sign) bit set.
        /// </summary>
        public static bool Succeeded(int hResult) => hResult >= 0;
    }
}
