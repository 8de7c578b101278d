/*
 * One snackbar entry wrapping a FeatureEvent. Countdown marks it as removing and starts a
 * two-second timer that then sets Remove, so the one-second Snackbar sweep drops it two to three
 * seconds after the stop.
 */
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using System;
using System.Windows.Threading;

namespace QuaveLin.UI
{
    public class SnackbarItem : NotifyBase
    {
        private readonly FeatureEvent featureEvent;
        private readonly DispatcherTimer timer = new ();
        public SnackbarItem(FeatureEvent featureEvent)
        {
            this.featureEvent = featureEvent;
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once.
            timer.Stop();
            Remove = true;
        }

        public Guid Guid => featureEvent.Guid;

        public bool Hidden => featureEvent.Background;

        public bool IsRemoving { get; private set; }

        public bool Remove { get; private set; }

        public bool Pass => featureEvent.Feature.Pass;

        public void Countdown()
        {
            IsRemoving = true;
            timer.Start();
        }

        public IRunnableFeature Feature => featureEvent.Feature;
    }
}
