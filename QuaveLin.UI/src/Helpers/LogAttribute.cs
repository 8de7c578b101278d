using System;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Marks a property that LogExtensions.LogProperties writes to the log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class LogAttribute : Attribute
    {
    }
}
