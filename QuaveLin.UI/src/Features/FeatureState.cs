namespace QuaveLin.UI.Features
{
  /// <summary>
  /// How a feature shows in the menu.
  /// </summary>
  public enum FeatureState
  {
    Enabled,
    Disabled,
    Hidden
  }
}
