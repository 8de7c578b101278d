namespace Bootstrapper.Core
{
    using System.Collections.Generic;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public interface IBundlePackage
    {
        string Id { get; set; }

        /// <summary>
        ///     The action the last plan chose for this package.
        /// </summary>
        ActionState Execute { get; }

        /// <summary>
        ///     The package's WixPackageProperties attributes (ProductCode, Version, DisplayName, ...).
        /// </summary>
        IDictionary<string, string> Properties { get; }
    }
}
