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
        [Theory]
        [InlineData(BundleAction.Uninstall, LaunchAction.Uninstall)]
        [InlineData(BundleAction.Extract_Mup, LaunchAction.Layout)]
        public void ToLaunchActionKeepsTheEngineAction(BundleAction action, LaunchAction launchAction)
        {
            Assert.Equal(launchAction, action.ToLaunchAction());
        }

        [Theory]
        [InlineData(BundleAction.Repair, BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase, true)]
        [InlineData(BundleAction.About, BundleActionBehavior.DetectPhase | BundleActionBehavior.UIOnly, true)]
        [InlineData(BundleAction.About, BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase, false)]
        [InlineData(BundleAction.Extract_Inf, BundleActionBehavior.ExtractPhase, true)]
        public void HasBehaviorNeedsEveryFlagAsked(BundleAction action, BundleActionBehavior behavior, bool expected)
        {
            Assert.Equal(expected, action.HasBehavior(behavior));
        }

        [Theory]
        [InlineData(LaunchAction.Install, BundleAction.Install)]
        [InlineData(LaunchAction.Uninstall, BundleAction.Uninstall)]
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
