using System;
using System.ComponentModel;

namespace QuaveLin.UI.Features
{
  /// <summary>
  /// A feature of a device as the UI shows it.
  /// </summary>
  public interface IFeature : INotifyPropertyChanged, IDisposable
  {
    bool IsSupported { get; }

    IStatus Status { get; }
  }
}
