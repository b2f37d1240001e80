// Stand-in for the third-party ObservableDictionary: a plain dictionary, as nothing here listens
// for its changes.
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }
    }
}
