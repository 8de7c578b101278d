/*
 * Describes one chain package. Assigning Id copies the attributes of the WixPackageProperties row
 * with that Package value into Properties. The subscription made in the constructor stores the
 * plan's action in Execute when a plan-package-complete event names the same id, so Id must be set
 * before planning.
 */
namespace Bootstrapper.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Intel.Deployment.Package;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Prism.Events;

    public class BundlePackage : IBundlePackage
    {
        private static readonly XNamespace BootstrapperApplicationData = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        private string id;

        public BundlePackage(IEventAggregator eventAggregator)
        {
            // True keeps a strong reference, so the handler stays subscribed for as long as the
            // aggregator lives.
            eventAggregator.GetEvent<PlanPackageCompleteEvent>().Subscribe(this.OnPlanPackageComplete, true);
        }

        /// <summary>
        ///     Setting the id loads the package's properties from the bootstrapper application data.
        /// </summary>
        public string Id
        {
            get => this.id;
            set
            {
                this.id = value;

                // The file is reloaded on every assignment, and an id without a matching row
                // leaves Properties empty rather than null.
                var row = XDocument.Load(SetupApplicationFiles.BootstrapperAppDataFile).Root
                    .Elements(BootstrapperApplicationData + "WixPackageProperties")
                    .FirstOrDefault(element => (string)element.Attribute("Package") == value);

                this.Properties = row?.Attributes().ToDictionary(attribute => attribute.Name.LocalName, attribute => attribute.Value)
                    ?? new Dictionary<string, string>();
            }
        }

        public ActionState Execute { get; private set; }

        public IDictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

        private void OnPlanPackageComplete(PlanPackageCompleteEventArgs args)
        {
            if (args.PackageId == this.Id)
            {
                this.Execute = args.Execute;
            }
        }
    }
}
