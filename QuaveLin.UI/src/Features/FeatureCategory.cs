namespace QuaveLin.UI.Features
{
  /// <summary>
  /// The menu groups, in menu order.
  /// </summary>
  public enum FeatureCategory
  {
    Management,
    Details
  }
}
