using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MTD.Business
{
    /// <summary>
    /// A row whose changes views follow: a setter that changes the value raises PropertyChanged.
    /// </summary>
    public class BaseEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
