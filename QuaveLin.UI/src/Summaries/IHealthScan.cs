/*
 * A runnable feature that reports integer health and life values.
 */
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Summaries;

public interface IHealthScan : IRunnableFeature
{
    int Health { get; }

    int Life { get; }
}
