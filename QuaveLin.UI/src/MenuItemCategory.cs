/*
 * Groups the menu items of one FeatureCategory; MainPanelViewModel fills Features when it first
 * builds the menu.
 */
using QuaveLin.UI.Features;
using System.Collections.Generic;

namespace QuaveLin.UI
{
    public class MenuItemCategory
    {
        public List<FeatureMenuItem> Features { get; } = new List<FeatureMenuItem>();

        public MenuItemCategory(FeatureCategory category)
        {
            Category = category;
        }

        public FeatureCategory Category { get; }
    }
}
