using System.Collections.Generic;

namespace Interfaces
{
    /// <summary>
    /// One SMART attribute as text.
    /// </summary>
    public class SmartInformationItem
    {
        /// <summary>
        /// The attribute id.
        /// </summary>
        public string Attribute { get; set; }

        public string Description { get; set; }

        public string Raw { get; set; }

        public string Normalized { get; set; }

        /// <summary>
        /// "Fail" when the attribute fails, otherwise "Pass".
        /// </summary>
        public string Clean { get; set; }

        public List<SmartInformationItemBreakdown> Breakdowns { get; } = new List<SmartInformationItemBreakdown>();
    }

    public class ATASmartInformationItem : SmartInformationItem
    {
        public string Threshold { get; set; }
    }

    public class SmartInformationItemBreakdown
    {
        public string Description { get; set; }

        public string Raw { get; set; }
    }

    /// <summary>
    /// One decoded identify field.
    /// </summary>
    public class DeviceInformationItem
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
