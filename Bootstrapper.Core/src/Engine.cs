/*
 * Wraps the WiX engine behind IEngine, turning its throwing variable lookups into null results. On
 * top of the engine's variables it adds booleans, indexed string lists and guarded condition
 * evaluation. Booleans reuse the numeric accessors, and GetStringIndexedList reuses
 * GetStringVariable, so a missing variable ends the list. Detect, Plan, Apply, SetLocalSource and
 * LaunchApplication pass straight through to the engine.
 */
namespace Bootstrapper.Core
{
    using System;
    using System.Collections.Generic;

    using Intel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using Version = System.Version;
    using WixEngine = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine;

    /// <summary>
    ///     IEngine over the WiX engine. Booleans are stored as numbers (1 and 0, any non-zero
    ///     number reads as true).
    /// </summary>
    public class Engine : IEngine
    {
        private readonly WixEngine engine;

        public Engine(WixEngine engine)
        {
            this.engine = engine;
        }

        public long? GetNumericVariable(string name)
        {
            // WiX's indexers throw for a missing variable.
            return this.engine.NumericVariables.Contains(name) ? this.engine.NumericVariables[name] : (long?)null;
        }

        public void SetNumericVariable(string name, long value)
        {
            this.engine.NumericVariables[name] = value;
        }

        public bool? GetBooleanVariable(string name)
        {
            var value = this.GetNumericVariable(name);

            // A missing variable stays null rather than becoming false, so callers can tell an
            // unset flag from a cleared one.
            return value.HasValue ? value != 0 : (bool?)null;
        }

        public void SetBooleanVariable(string name, bool value)
        {
            // Writes 1 or 0 through the numeric setter, so GetBooleanVariable and
            // GetNumericVariable both read back the same stored value.
            this.SetNumericVariable(name, value ? 1 : 0);
        }

        public string GetStringVariable(string name)
        {
            return this.engine.StringVariables.Contains(name) ? this.engine.StringVariables[name] : null;
        }

        public void SetStringVariable(string name, string value)
        {
            this.engine.StringVariables[name] = value;
        }

        public Version GetVersionVariable(string name)
        {
            return this.engine.VersionVariables.Contains(name) ? this.engine.VersionVariables[name] : null;
        }

        public void SetVersionVariable(string name, Version value)
        {
            // The engine stores versions as four 16-bit parts; an undefined part (-1) would overflow.
            this.engine.VersionVariables[name] = WixEngine.NormalizeVersion(value);
        }

        public string FormatString(string format)
        {
            return this.engine.FormatString(format);
        }

        /// <summary>
        ///     A blank condition, or one the engine cannot evaluate, gives defaultValue.
        /// </summary>
        public bool Evaluate(string condition, bool defaultValue = false)
        {
            if (string.IsNullOrWhiteSpace(condition))
            {
                return defaultValue;
            }

            try
            {
                return this.engine.EvaluateCondition(condition);
            }
            catch (Exception e)
            {
                // The failure is logged with the condition text but not rethrown, so one bad
                // condition cannot stop the caller.
                Log.WriteException(e, $"Cannot evaluate the condition: {condition}");
                return defaultValue;
            }
        }

        public List<string> GetStringIndexedList(string name)
        {
            var list = new List<string>();

            // Indexes start at 1 and the loop has no upper bound; it stops at the first gap. With
            // Foo_1 and Foo_2 set and Foo_3 missing, the result has two items even if Foo_4
            // exists, and with Foo_1 missing it is empty.
            for (var i = 1; ; i++)
            {
                var value = this.GetStringVariable($"{name}_{i}");

                if (value == null)
                {
                    return list;
                }

                list.Add(value);
            }
        }

        public void Detect()
        {
            this.engine.Detect();
        }

        public void Plan(LaunchAction action)
        {
            this.engine.Plan(action);
        }

        public void Apply(IntPtr hwndParent)
        {
            this.engine.Apply(hwndParent);
        }

        public void SetLocalSource(string packageOrContainerId, string payloadId, string path)
        {
            this.engine.SetLocalSource(packageOrContainerId, payloadId, path);
        }

        /// <summary>
        ///     Launches the approved executable with this id (PackageId.ApplicationId).
        /// </summary>
        public void LaunchApplication(IntPtr hwndParent, string applicationId, string arguments)
        {
            this.engine.LaunchApprovedExe(hwndParent, applicationId, arguments);
        }
    }
}
