/*
 * Holds the snackbar entries for running and recently stopped features. A one-second timer started
 * in the constructor sweeps out entries whose Remove flag is set, while RemoveCommand drops an
 * entry by Guid at once.
 */
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;

namespace QuaveLin.UI
{
    public class Snackbar : NotifyBase
    {
        public ObservableCollection<SnackbarItem> RunningFeatures { get; } = new();

        public ICommand RemoveCommand { get; }

        private readonly DispatcherTimer timer = new();
        public Snackbar()
        {
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            timer.Start();
            // A null Guid is ignored; returning right after the removal avoids continuing to
            // enumerate a changed collection.
            RemoveCommand = new DelegateCommand<System.Guid?> ((guid)=>{
                if (!guid.HasValue)
                {
                    return;
                }
                foreach (var sbi in RunningFeatures)
                {
                    if (sbi.Guid == guid)
                    {
                        RunningFeatures.Remove(sbi);
                        return;
                    }
                }
            });
        }

        private void Timer_Tick (object? sender, EventArgs e)
        {
            // Removals are collected first and applied after the loop, since changing the
            // collection inside foreach would throw.
            List<SnackbarItem> removingItems = new();
            foreach (var snackBarItem in RunningFeatures)
            {
                if (snackBarItem.Remove)
                {
                    removingItems.Add(snackBarItem);
                }
            }
            foreach (var snackbarItem in removingItems)
            {
                RunningFeatures.Remove(snackbarItem);
            }
        }
    }
}
