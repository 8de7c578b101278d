namespace Bootstrapper.Core
{
    using System.Collections.Generic;
    using System.Threading;

    using Intel;

    /// <summary>
    ///     A mutex belongs to the thread that locked it; Dispose must run on that thread.
    /// </summary>
    public class MutexManager : IMutexManager
    {
        private readonly List<Mutex> mutexes = new List<Mutex>();

        public bool Lock(string name)
        {
            var mutex = new Mutex(false, name);
            bool locked;

            try
            {
                locked = mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // The previous owner ended without releasing it; this thread owns it now.
                locked = true;
            }

            if (!locked)
            {
                Log.WriteLine($"Mutex held by another setup: {name}");
                mutex.Dispose();
                return false;
            }

            this.mutexes.Add(mutex);
            return true;
        }

        public void Dispose()
        {
            foreach (var mutex in this.mutexes)
            {
                mutex.ReleaseMutex();
                mutex.Dispose();
            }

            this.mutexes.Clear();
        }
    }
}
