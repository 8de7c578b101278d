/*
 * Adapts a legacy status object to the IStatus interface by passing category, code and message
 * through from it. Two statuses are equal when all three values match.
 */
using System.ComponentModel;
using Interfaces;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.Features
{
  public class Status : NotifyBase, IStatus
  {
    private readonly Interfaces.IStatus legacyStatus;

    public int Category => legacyStatus.Category;

    public int Code => legacyStatus.Code;

    public string Message => legacyStatus.Message;

    public Status(Interfaces.IStatus legacyStatus)
    {
      this.legacyStatus = legacyStatus;
    }

    public bool Equals(IStatus other)
    {
      return Category == other.Category && Code == other.Code && Message == other.Message;
    }
  }
}
