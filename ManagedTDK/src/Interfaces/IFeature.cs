using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Interfaces
{
    /// <summary>
    /// State shared by every toolkit feature. Each property raises PropertyChanged with its own
    /// name when its value changes.
    /// </summary>
    public abstract class IFeature : IDisposable, INotifyPropertyChanged
    {
        bool pass;
        bool fail;
        bool isRunning;
        bool isComplete;
        bool isCanceled;
        int progress;
        IStatus status = ManagedTDK.TDKStatusCodes.NotRun;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract bool CanEnable
        {
            get;
        }

        public bool Pass
        {
            get
            {
                return pass;
            }

            protected set
            {
                set(ref pass, value);
            }
        }

        public bool Fail
        {
            get
            {
                return fail;
            }

            protected set
            {
                set(ref fail, value);
            }
        }

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }

            protected set
            {
                set(ref isRunning, value);
            }
        }

        public bool IsComplete
        {
            get
            {
                return isComplete;
            }

            protected set
            {
                set(ref isComplete, value);
            }
        }

        public bool IsCanceled
        {
            get
            {
                return isCanceled;
            }

            protected set
            {
                set(ref isCanceled, value);
            }
        }

        public int Progress
        {
            get
            {
                return progress;
            }

            set
            {
                set(ref progress, value);
            }
        }

        /// <summary>
        /// Never null: NotRun until the first run ends.
        /// </summary>
        public IStatus Status
        {
            get
            {
                return status;
            }

            protected set
            {
                set(ref status, value);
            }
        }

        public abstract void execute();

        public abstract void cancel();

        public abstract void Dispose();

        /// <summary>
        /// Called where a run starts; does nothing.
        /// </summary>
        protected void OnStarted()
        {
        }

        /// <summary>
        /// Starts a run unless the worker is busy: on the worker when there is one, else on the
        /// calling thread, returning when it has ended.
        /// </summary>
        protected void start(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler completed)
        {
            Fail = false;
            Pass = false;
            if (worker != null && worker.IsBusy)
                return;
            IsCanceled = false;
            IsComplete = false;
            Progress = 0;
            IsRunning = true;
            if (worker != null)
                worker.RunWorkerAsync();
            else
            {
                doWork(null, null);
                completed(null, null);
            }
        }

        /// <summary>
        /// Ends a run that can be cancelled: Canceled ends it cancelled, NoErrors passes it and any
        /// other status fails it.
        /// </summary>
        protected void finish(IStatus result)
        {
            Status = result;
            IsCanceled = ManagedTDK.TDKInterop.same(result, ManagedTDK.FeatureStatusCodes.Canceled);
            Pass = ManagedTDK.TDKInterop.same(result, ManagedTDK.TDKStatusCodes.NoErrors);
            Fail = !Pass && !IsCanceled;
            IsComplete = true;
            IsRunning = false;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }
}
