/*
 * A plain list of feature ids that implements the package features interface.
 */
namespace Bootstrapper.Core
{
    using System.Collections.Generic;

    public class PackageFeatures : List<string>, IPackageFeatures
    {
    }
}
