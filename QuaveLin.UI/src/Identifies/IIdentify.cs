using System.Collections.Generic;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Identifies
{
    /// <summary>
    /// The drive's identify data; Items is filled by Run.
    /// </summary>
    public interface IIdentify : IRunnableFeature
    {
        ICollection<IIdentifyItem> Items { get; }
    }
}
