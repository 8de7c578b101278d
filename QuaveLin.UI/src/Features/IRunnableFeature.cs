using System.Threading.Tasks;
using QuaveLin.UI.Devices;

namespace QuaveLin.UI.Features
{
  /// <summary>
  /// A feature that runs on its device and reports progress and result.
  /// </summary>
  public interface IRunnableFeature : IFeature
  {
    IDevice Device { get; }

    bool CanEnable { get; }

    bool Pass { get; }

    bool Fail { get; }

    int Progress { get; set; }

    bool HasRun { get; set; }

    bool IsRunning { get; }

    Task Run();

    void Cancel();
  }
}
