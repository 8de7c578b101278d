/*
 * An in-memory engine for running the bundle in the test process. Variables live in a concurrent
 * dictionary and are converted on read. Each engine action adds a line to a blocking queue, which
 * a test drains in order through Next. Booleans are stored as 1 or 0 and read through the numeric
 * getter. Strings are formatted through [name] placeholders, and a condition is either a literal
 * number or a variable name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Bootstrapper.Core;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace QuaveLin.Tests.Bootstrapper.Fakes
{
    /// <summary>
    /// An engine for in-process runs of the Bundle: a variable table; the engine actions are recorded
    /// in Calls (the test plays the engine's callbacks). A condition is a number or a variable name.
    /// </summary>
    public class FakeEngine : IEngine
    {
        public ConcurrentDictionary<string, object> Variables { get; } = new ConcurrentDictionary<string, object>();

        public BlockingCollection<string> Calls { get; } = new BlockingCollection<string>();

        /// <summary>
        /// Converts whatever was stored, so a bool or a numeric string also reads as a number,
        /// while a non-numeric string throws.
        /// </summary>
        public long? GetNumericVariable(string name) => Variables.TryGetValue(name, out var value) ? Convert.ToInt64(value) : (long?)null;

        public void SetNumericVariable(string name, long value) => Variables[name] = value;

        public bool? GetBooleanVariable(string name) => GetNumericVariable(name) is long value ? value != 0 : (bool?)null;

        public void SetBooleanVariable(string name, bool value) => Variables[name] = value ? 1L : 0L;

        public string GetStringVariable(string name) => Variables.TryGetValue(name, out var value) ? value?.ToString() : null;

        public void SetStringVariable(string name, string value) => Variables[name] = value;

        /// <summary>
        /// A cast, not a conversion: a version stored as a string throws here.
        /// </summary>
        public Version GetVersionVariable(string name) => Variables.TryGetValue(name, out var value) ? (Version)value : null;

        public void SetVersionVariable(string name, Version value) => Variables[name] = value;

        /// <summary>
        /// Unknown names become empty, e.g. "v[Ver]" with no Ver gives "v".
        /// </summary>
        public string FormatString(string format) => Regex.Replace(format, @"\[(\w+)\]", match => GetStringVariable(match.Groups[1].Value) ?? "");

        public bool Evaluate(string condition, bool defaultValue = false)
        {
            if (string.IsNullOrWhiteSpace(condition))
                return defaultValue;
            // "0" is false and "2" is true; a name reads its numeric value, and an unset name
            // falls back to defaultValue.
            return long.TryParse(condition, out var number) ? number != 0 : GetBooleanVariable(condition) ?? defaultValue;
        }

        public List<string> GetStringIndexedList(string name)
        {
            var list = new List<string>();
            // Reads name_1, name_2, and so on, stopping at the first gap, so entries after a
            // missing index are never read.
            for (var i = 1; GetStringVariable($"{name}_{i}") is string value; i++)
                list.Add(value);
            return list;
        }

        public void Detect() => Calls.Add("Detect");

        public void Plan(LaunchAction action) => Calls.Add("Plan " + action);

        public void Apply(IntPtr hwndParent) => Calls.Add("Apply");

        public void SetLocalSource(string packageOrContainerId, string payloadId, string path) => Calls.Add($"SetLocalSource {packageOrContainerId} {path}");

        public void LaunchApplication(IntPtr hwndParent, string applicationId, string arguments) => Calls.Add("Launch " + applicationId);

        /// <summary>The next recorded action, waiting for it when the bundle acts on another thread.</summary>
        public string Next() => Calls.TryTake(out var call, 5000) ? call : "(none)";
    }
}
