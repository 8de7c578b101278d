using QuaveLin.UI.Features;

namespace QuaveLin.UI.PerformanceBoosters
{
    /// <summary>
    /// Adds no members; the type alone marks a feature as a performance booster.
    /// </summary>
    public interface IPerformanceBooster : IRunnableFeature
    {
    }
}
