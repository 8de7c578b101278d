namespace QuaveLin.UI.Identifies
{
    /// <summary>
    /// Read-only view over one decoded identify field.
    /// </summary>
    public class IdentifyItem : IIdentifyItem
    {
        private readonly Interfaces.DeviceInformationItem legacyItem;

        public IdentifyItem(Interfaces.DeviceInformationItem legacyItem)
        {
            this.legacyItem = legacyItem;
        }

        public string Name => legacyItem.Name;

        public string Value => legacyItem.Value;
    }
}
