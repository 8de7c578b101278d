using System;

namespace QuaveLin.UI.Features
{
  /// <summary>
  /// A feature's status. Through IEquatable, Equals on an IStatus compares values, not the
  /// wrappers' references.
  /// </summary>
  public interface IStatus : IEquatable<IStatus>
  {
    int Category { get; }

    int Code { get; }

    string Message { get; }
  }
}
