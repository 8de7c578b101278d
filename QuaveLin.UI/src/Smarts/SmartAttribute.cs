namespace QuaveLin.UI.Smarts;

using Interfaces;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Wraps a single attribute for display, exposing its strings unchanged apart from the pass state
/// and threshold.
/// </summary>
public class SmartAttribute: Helpers.NotifyBase, ISmartAttribute {
    #region Fields

    private readonly SmartInformationItem legacyAttr;

    #endregion

    #region Constructors

    public ICollection<ISmartBreakdown> Breakdowns { get; } = new ObservableCollection<ISmartBreakdown>();

    /// <summary>
    /// Constructs a new instance of the <see cref="SmartAttribute"/> class, wrapping the given
    /// <see cref="SmartInformationItem"/> and its breakdowns.
    /// </summary>
    /// <param name="legacyAttr"></param>
    public SmartAttribute(SmartInformationItem legacyAttr)
    {
      this.legacyAttr = legacyAttr;
      // Breakdowns are copied once here, so later changes to the wrapped item's list never reach
      // this collection.
      legacyAttr.Breakdowns.ForEach(breakdown => {
        Breakdowns.Add(new SmartBreakdown(breakdown));
      });
    }

    #endregion

    #region Properties

    #region ISmartAttribute Implementation

    /// <summary>
    /// Gets a value representing the number ID of the attribute.
    /// </summary>
    public string ID => this.legacyAttr.Attribute;

    /// <summary>
    /// Gets a value representing the descriptor of the attribute.
    /// </summary>
    public string Description => this.legacyAttr.Description;

    public string Raw => this.legacyAttr.Raw;

    public string Normalized => this.legacyAttr.Normalized;

    /// <summary>
    /// Only ATA items carry a threshold; any other item type yields null.
    /// </summary>
    public string Threshold => (this.legacyAttr as ATASmartInformationItem)?.Threshold;

    /// <summary>
    /// Any value other than exactly "Fail", null included, counts as passing.
    /// </summary>
    public bool IsPass => this.legacyAttr.Clean != "Fail";

    #endregion

    #endregion
  }
