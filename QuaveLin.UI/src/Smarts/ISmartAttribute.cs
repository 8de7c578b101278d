using System.Collections.Generic;
using System.ComponentModel;

namespace QuaveLin.UI.Smarts;

/// <summary>
/// One attribute of the drive's self-monitoring report.
/// </summary>
public interface ISmartAttribute : INotifyPropertyChanged
{
    string ID { get; }

    string Description { get; }

    string Raw { get; }

    string Normalized { get; }

    string Threshold { get; }

    bool IsPass { get; }

    ICollection<ISmartBreakdown> Breakdowns { get; }
}
