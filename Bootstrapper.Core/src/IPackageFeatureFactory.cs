/*
 * Builds the feature list belonging to the package with the given id.
 */
namespace Bootstrapper.Core
{
    public interface IPackageFeatureFactory
    {
        IPackageFeatures Create(string packageId);
    }
}
