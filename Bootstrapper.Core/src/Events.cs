namespace Bootstrapper.Core
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Prism.Events;

    // The setup's events. The engine's callbacks are relayed as the events named after them, on the
    // engine's thread; handlers answer through the arguments' Result or State.

    /// <summary>Starts the work once the bundle is initialized.</summary>
    public class StartEngineEvent : PubSubEvent
    {
    }

    /// <summary>The UI asks for the final plan and apply.</summary>
    public class StartInstallationEvent : PubSubEvent
    {
    }

    /// <summary>The UI cancels the apply.</summary>
    public class CancelInstallEvent : PubSubEvent
    {
    }

    public class DetectBeginEvent : PubSubEvent<DetectBeginEventArgs>
    {
    }

    public class DetectRelatedBundleEvent : PubSubEvent<DetectRelatedBundleEventArgs>
    {
    }

    /// <summary>Carries the package id.</summary>
    public class DetectPackageBeginEvent : PubSubEvent<string>
    {
    }

    public class DetectRelatedMsiPackageEvent : PubSubEvent<DetectRelatedMsiPackageEventArgs>
    {
    }

    public class DetectCompleteEvent : PubSubEvent<DetectCompleteEventArgs>
    {
    }

    public class PlanRelatedBundleEvent : PubSubEvent<PlanRelatedBundleEventArgs>
    {
    }

    public class PlanPackageCompleteEvent : PubSubEvent<PlanPackageCompleteEventArgs>
    {
    }

    public class PlanCompleteEvent : PubSubEvent<PlanCompleteEventArgs>
    {
    }

    public class CacheAcquireCompleteEvent : PubSubEvent<CacheAcquireCompleteEventArgs>
    {
    }

    public class ResolveSourceEvent : PubSubEvent<ResolveSourceEventArgs>
    {
    }

    public class ExecutePackageBeginEvent : PubSubEvent<ExecutePackageBeginEventArgs>
    {
    }

    public class ExecuteMsiMessageEvent : PubSubEvent<ExecuteMsiMessageEventArgs>
    {
    }

    public class ExecuteProgressEvent : PubSubEvent<ExecuteProgressEventArgs>
    {
    }

    public class ProgressEvent : PubSubEvent<ProgressEventArgs>
    {
    }

    /// <summary>An engine error (the engine's ErrorEventArgs).</summary>
    public class ErrorEvent<T> : PubSubEvent<T>
    {
    }

    public class ApplyCompleteEvent : PubSubEvent<ApplyCompleteEventArgs>
    {
    }

    public class ShutdownEvent : PubSubEvent<ShutdownEventArgs>
    {
    }

    /// <summary>The bundle raised an error; carries its code.</summary>
    public class ErrorEvent : PubSubEvent<int>
    {
    }

    /// <summary>The run is over; carries the exit code.</summary>
    public class ExitEvent : PubSubEvent<int>
    {
    }

    /// <summary>The UI moves to its next page.</summary>
    public class NextPageEvent : PubSubEvent
    {
    }

    /// <summary>The UI shows the restart page.</summary>
    public class DisplayRestartEvent : PubSubEvent
    {
    }

    public class DetectionCompleteEvent : PubSubEvent<DetectionCompleteEventArgs>
    {
    }
}
