namespace Bootstrapper.Core
{
    using System.Collections.Generic;

    /// <summary>
    ///     The bundle's packages in chain order, as detection reports them.
    /// </summary>
    public interface IBundlePackages : IList<IBundlePackage>
    {
    }
}
