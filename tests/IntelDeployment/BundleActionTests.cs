using System;
using System.Collections.Generic;
using System.Linq;
using Intel.Deployment.Package;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Tests.IntelDeployment
{
    public class BundleActionTests
    {
        [Fact]
        public void ToLaunchActionKeepsTheEngineAction()
        {
            Assert.Equal(LaunchAction.Layout, BundleAction.Extract_Mup.ToLaunchAction());
        }

        [Theory]
        [InlineData(BundleAction.About, BundleActionBehavior.DetectPhase | BundleActionBehavior.UIOnly, true)]
        [InlineData(BundleAction.About, BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase, false)]
        public void HasBehaviorNeedsEveryFlagAsked(BundleAction action, BundleActionBehavior behavior, bool expected)
        {
            Assert.Equal(expected, action.HasBehavior(behavior));
        }

        [Theory]
        [InlineData(LaunchAction.Install, BundleAction.Install)]
        [InlineData(LaunchAction.Layout, BundleAction.Extract)]
        public void ToBundleActionTakesTheFirstActionOfTheEngineAction(LaunchAction launchAction, BundleAction action)
        {
            Assert.Equal(action, launchAction.ToBundleAction());
        }

        [Theory]
        [InlineData(LaunchAction.Unknown)]
        [InlineData(LaunchAction.Help)]
        public void ToBundleActionThrowsForAnEngineActionWithoutOne(LaunchAction launchAction)
        {
            Assert.Throws<NotImplementedException>(() => launchAction.ToBundleAction());
        }

        [Fact]
        public void ActionsRiseInTheOrderTheSetupMayMoveThem()
        {
            var expected = new List<BundleAction> { BundleAction.Unknown, BundleAction.Install, BundleAction.Modify, BundleAction.Repair, BundleAction.Uninstall, BundleAction.About, BundleAction.Extract, BundleAction.Extract_Inf, BundleAction.Extract_Mup };

            Assert.Equal(expected, expected.OrderBy(action => action).ToList());
        }
    }
}
