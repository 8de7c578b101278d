namespace Bootstrapper.Core
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using Version = System.Version;

    /// <summary>
    ///     The engine's variables and actions as the setup application uses them. Getters return null
    ///     for a variable that does not exist.
    /// </summary>
    public interface IEngine
    {
        long? GetNumericVariable(string name);

        void SetNumericVariable(string name, long value);

        bool? GetBooleanVariable(string name);

        void SetBooleanVariable(string name, bool value);

        string GetStringVariable(string name);

        void SetStringVariable(string name, string value);

        Version GetVersionVariable(string name);

        void SetVersionVariable(string name, Version value);

        string FormatString(string format);

        bool Evaluate(string condition, bool defaultValue = false);

        /// <summary>
        ///     The values of the variables name_1, name_2, ... up to the first one missing.
        /// </summary>
        List<string> GetStringIndexedList(string name);

        void Detect();

        void Plan(LaunchAction action);

        void Apply(IntPtr hwndParent);

        void SetLocalSource(string packageOrContainerId, string payloadId, string path);

        void LaunchApplication(IntPtr hwndParent, string applicationId, string arguments);
    }
}
