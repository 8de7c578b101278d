using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Writes the [Log] properties of an object to the debug log, one line each.
    /// </summary>
    public static class LogExtensions
    {
        public static void LogProperties(this ILogger logger, object source, string indent = "")
        {
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.IsDefined(typeof(LogAttribute), true)))
            {
                LogValue(logger, source, property, indent);
            }
        }

        /// <summary>
        /// Called from a setter, so the property name defaults to the caller's.
        /// </summary>
        public static void LogProperty(this ILogger logger, object source, [CallerMemberName] string propertyName = null)
        {
            var property = source.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null)
                LogValue(logger, source, property, "");
        }

        private static void LogValue(ILogger logger, object source, PropertyInfo property, string indent)
        {
            object value;
            try
            {
                value = property.GetValue(source);
            }
            catch (Exception e)
            {
                // A getter that throws is logged with its error instead of ending the listing.
                value = (e.InnerException ?? e).Message;
            }
            logger.LogDebug($"{indent}{property.Name}: {value}");
        }
    }
}
