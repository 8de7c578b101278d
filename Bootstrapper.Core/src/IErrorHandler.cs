namespace Bootstrapper.Core
{
    using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

    public interface IErrorHandler
    {
        /// <summary>
        ///     Answers an engine error (args.Result).
        /// </summary>
        /// <returns>The error to raise, or HResult.Ok when there is none.</returns>
        int HandleError(ErrorEventArgs args);
    }
}
