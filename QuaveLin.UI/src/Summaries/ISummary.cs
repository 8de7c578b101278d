/*
 * Reports a feature's health, life, running and enable state and LED color, with an asynchronous
 * Update method.
 */
using QuaveLin.UI.Features;
using QuaveLin.UI.LEDColors;

namespace QuaveLin.UI.Summaries;

public interface ISummary : IFeature
{
    int Health { get; }

    bool IsRunning { get; }

    bool CanEnable { get; }

    int Life { get; }

    ILEDColor LEDColor { get; }

    System.Threading.Tasks.Task Update();
}
