/*
 * Exposes a breakdown item's description and raw value through read-only properties that read the
 * wrapped item on each access.
 */
namespace QuaveLin.UI.Smarts;

using QuaveLin.UI.Helpers;

public class SmartBreakdown : NotifyBase, ISmartBreakdown {
    #region Fields

    private readonly Interfaces.SmartInformationItemBreakdown legacyBreakdown;

    #endregion

    #region Constructors

    public SmartBreakdown(Interfaces.SmartInformationItemBreakdown legacyBreakdown) {
      this.legacyBreakdown = legacyBreakdown;
    }

    #endregion

    #region Properties

    public string Description => this.legacyBreakdown.Description;
    public string Raw => this.legacyBreakdown.Raw;

    #endregion
  }
