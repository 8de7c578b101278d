using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Observable collection whose own properties also notify, through the collection's
    /// PropertyChanged.
    /// </summary>
    public class NotifyBaseCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raises PropertyChanged only on a real change under default equality, and returns whether
        /// it changed; name defaults to the calling property.
        /// </summary>
        protected bool SetProperty<TV>(ref TV field, TV value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<TV>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
