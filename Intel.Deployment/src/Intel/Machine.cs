using Microsoft.Win32;

namespace Intel
{
    public static class Machine
    {
        /// <summary>
        /// True when the operating system records its installation type as Server Core; false when
        /// the value is missing.
        /// </summary>
        public static bool IsServerCore => "Server Core" == Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", null) as string;
    }
}
