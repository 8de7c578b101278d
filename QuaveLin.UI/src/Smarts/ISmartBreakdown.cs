/*
 * Exposes a breakdown entry's description and raw text, with property-change notification.
 */
using System.ComponentModel;

namespace QuaveLin.UI.Smarts;

public interface ISmartBreakdown : INotifyPropertyChanged
{
    string Description { get; }

    string Raw { get; }
}
