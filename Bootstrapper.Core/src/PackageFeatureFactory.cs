/*
 * Reads the application data file on each call and collects the Feature attribute of every
 * WixPackageFeatureInfo row whose Package matches the given id.
 */
namespace Bootstrapper.Core
{
    using System.Linq;
    using System.Xml.Linq;

    using Intel.Deployment.Package;

    public class PackageFeatureFactory : IPackageFeatureFactory
    {
        private static readonly XNamespace BootstrapperApplicationData = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        /// <summary>
        ///     Reads the package's features from the bootstrapper application data.
        /// </summary>
        public IPackageFeatures Create(string packageId)
        {
            var features = new PackageFeatures();

            // Rows keep their file order. An unknown id yields an empty list, and a row without a
            // Feature attribute adds null.
            features.AddRange(XDocument.Load(SetupApplicationFiles.BootstrapperAppDataFile).Root
                .Elements(BootstrapperApplicationData + "WixPackageFeatureInfo")
                .Where(row => (string)row.Attribute("Package") == packageId)
                .Select(row => (string)row.Attribute("Feature")));

            return features;
        }
    }
}
