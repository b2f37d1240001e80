using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MTD.Business
{
    /// <summary>
    /// A row whose changes views follow: every set raises PropertyChanged, also with the same value,
    /// so that setting UserData.ActionType to "WaveActive" again starts the next wave.
    /// </summary>
    public class BaseEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
