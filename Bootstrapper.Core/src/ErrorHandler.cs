namespace Bootstrapper.Core
{
    using System;

    using Intel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

    /// <summary>
    ///     Retries a failed operation while the bundle's AutoRetryCountLimit and AutoRetryTimeLimit
    ///     (seconds since the first retry) allow; otherwise the error code is raised.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        // A handler is created for each error, so the retries of the run are counted here.
        private static int retryCount;
        private static DateTime? firstRetryTime;

        private readonly IBundle bundle;

        public ErrorHandler(IBundle bundle)
        {
            this.bundle = bundle;
        }

        public int HandleError(ErrorEventArgs args)
        {
            Log.WriteException($"{args.ErrorType} error {args.ErrorCode} in '{args.PackageId}': {args.ErrorMessage}");

            firstRetryTime ??= DateTime.UtcNow;

            if (retryCount < this.bundle.AutoRetryCountLimit
                && DateTime.UtcNow - firstRetryTime.Value < TimeSpan.FromSeconds(this.bundle.AutoRetryTimeLimit))
            {
                retryCount++;
                Log.WriteLine($"Retrying ({retryCount} of {this.bundle.AutoRetryCountLimit}).");
                args.Result = Result.Retry;
                return HResult.Ok;
            }

            return args.ErrorCode;
        }
    }
}
