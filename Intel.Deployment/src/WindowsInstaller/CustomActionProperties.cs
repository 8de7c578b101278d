using System.Collections.Generic;

namespace Intel.Deployment.WindowsInstaller
{
    public static class CustomActionProperties
    {
        /// <summary>
        /// Marks the info record a framework custom action sends; the field after it holds the
        /// custom action's return code.
        /// </summary>
        private const string SDFCustomActionInfo = "SDFCustomActionInfo";

        /// <summary>
        /// True for a framework custom action's info record, whose return code is given back.
        /// Any other message data, empty data included, gives false and code 0.
        /// </summary>
        public static bool IsSDFCustomActionInfo(IList<string> data, out int returnCode)
        {
            returnCode = 0;
            return data != null && data.Count >= 2 && data[0] == SDFCustomActionInfo && int.TryParse(data[1], out returnCode);
        }
    }
}
