namespace Bootstrapper.Core
{
    using System.Collections.Generic;

    /// <summary>
    ///     The feature ids of one package (its WixPackageFeatureInfo rows).
    /// </summary>
    public interface IPackageFeatures : IList<string>
    {
    }
}
