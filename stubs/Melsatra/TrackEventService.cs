// Stand-in for Melsatra's analytics service: events are not sent, only logged and kept in Tracked.
using System.Collections.Generic;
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
        public List<string> Tracked { get; } = new List<string>();

        public void TrackEvent(string eventName)
        {
            TrackEvent(eventName, null);
        }

        public void TrackEvent(string eventName, string value)
        {
            string line = value == null ? eventName : eventName + " " + value;
            Tracked.Add(line);
            Debug.Log("track: " + line);
        }

        public void OnProcessPurchase(UnityEngine.Purchasing.Product product, float price)
        {
            TrackEvent("purchase", product.definition.id + " " + price);
        }
    }
}
