/*
 * Checks how bundle actions map to engine launch actions and back, and how an action's behaviour
 * flags are tested.
 */
using Intel.Deployment.Package;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace QuaveLin.Tests.IntelDeployment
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
            // About has DetectPhase and UIOnly but not PlanPhase, so asking for two flags fails as
            // soon as either one is missing.
            Assert.Equal(expected, action.HasBehavior(behavior));
        }

        [Fact]
        public void ToBundleActionTakesTheFirstActionOfTheEngineAction()
        {
            // More than one bundle action maps to Layout; the reverse map must return Extract, the
            // first of them.
            Assert.Equal(BundleAction.Extract, LaunchAction.Layout.ToBundleAction());
        }
    }
}
