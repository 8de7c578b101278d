namespace Bootstrapper.Core
{
    using System;

    /// <summary>
    ///     Holds named mutexes for the run; disposing releases them.
    /// </summary>
    public interface IMutexManager : IDisposable
    {
        /// <summary>
        ///     Acquires the named mutex without waiting.
        /// </summary>
        /// <returns>True if this run now holds it, false if another process does.</returns>
        bool Lock(string name);
    }
}
