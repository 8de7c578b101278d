/*
 * Creates the ResourceManager for the embedded string table on first read and returns that same
 * instance on later reads.
 */
using System.Resources;

namespace QuaveLin.UI.Properties
{
    /// <summary>
    /// Typed access to the string table Resources.resx (manifest name
    /// QuaveLin.UI.Properties.Resources).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager is null)
                {
                    // Bound to this assembly, so lookups use its neutral resources and fall back
                    // by culture through satellite assemblies.
                    resourceManager = new ResourceManager("QuaveLin.UI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }
    }
}
