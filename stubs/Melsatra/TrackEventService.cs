// Stand-in for Melsatra's analytics service: events are not sent, only logged.
using UnityEngine;

namespace Melsatra.TrackEventService
{
    public interface ITrackEventService
    {
        void TrackEvent(string eventName);

        void TrackEvent(string eventName, string value);

        void OnProcessPurchase(UnityEngine.Purchasing.Product product, float price);
    }

    public class TrackEventService : ITrackEventService
    {
        public void TrackEvent(string eventName)
        {
            TrackEvent(eventName, null);
        }

        public void TrackEvent(string eventName, string value)
        {
            Debug.Log("track: " + (value == null ? eventName : eventName + " " + value));
        }

        public void OnProcessPurchase(UnityEngine.Purchasing.Product product, float price)
        {
            TrackEvent("purchase", product.definition.id + " " + price);
        }
    }
}
