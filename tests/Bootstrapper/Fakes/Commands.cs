/*
 * Builds an engine Command for in-process tests by writing its private fields through reflection.
 */
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace QuaveLin.Tests.Bootstrapper.Fakes
{
    /// <summary>The engine's Command as the engine fills it (it has no public constructor).</summary>
    public static class Commands
    {
        public static Command Create(LaunchAction action, Display display, Restart restart, string commandLine = "", RelationType relation = RelationType.None)
        {
            // Boxed once, so every reflective SetValue changes this one copy, and the final
            // unboxing returns the filled value.
            object command = default(Command);
            Set(command, "action", action);
            Set(command, "display", display);
            Set(command, "restart", restart);
            Set(command, "wzCommandLine", commandLine);
            Set(command, "relation", relation);
            return (Command)command;
        }

        /// <summary>
        /// A field name that does not exist gives null here, and the call then throws.
        /// </summary>
        private static void Set(object command, string field, object value)
            => typeof(Command).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, value);
    }
}
