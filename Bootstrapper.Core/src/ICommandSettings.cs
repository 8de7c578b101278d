namespace Bootstrapper.Core
{
    using Intel.Deployment.Package;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    ///     The bootstrapper application's command-line settings; strings not given are null.
    /// </summary>
    public interface ICommandSettings
    {
        Display Display { get; }

        Restart Restart { get; }

        string LCID { get; }

        BundleAction BundleAction { get; }

        string InstallFolder { get; }

        string ExtractPath { get; }

        RelationType Relation { get; }

        bool ForceDowngrade { get; }
    }
}
