namespace Bootstrapper.Core
{
    /// <summary>
    ///     The setup bundle as the error handler sees it.
    /// </summary>
    public interface IBundle
    {
        long AutoRetryCountLimit { get; }

        long AutoRetryTimeLimit { get; }
    }
}
