// Stand-in for Melsatra's application details, game clock and weak property subscriptions.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Melsatra
{
    public class ApplicationDetails
    {
        public static ApplicationDetails CurrentDetails { get; set; }

        public string ApplicationVersion { get; set; }
    }

    public static class GameTime
    {
        /// <summary>Seconds of play since the program started.</summary>
        public static float CurrentGameTime { get { return UnityEngine.Time.time; } }
    }

    public static class PropertyWeakSubscription
    {
        /// <summary>
        /// Calls handler whenever source reports a change of the property that the expression
        /// names. Disposing the result ends the subscription.
        /// </summary>
        public static IDisposable Subscribe<TSource, TProperty>(TSource source, Expression<Func<TProperty>> property, Action handler)
            where TSource : INotifyPropertyChanged
        {
            string name = ((MemberExpression)property.Body).Member.Name;
            PropertyChangedEventHandler onChanged = (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    handler();
                }
            };
            source.PropertyChanged += onChanged;
            return new Subscription(() => source.PropertyChanged -= onChanged);
        }

        private class Subscription : IDisposable
        {
            private Action _dispose;

            public Subscription(Action dispose) { _dispose = dispose; }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}

namespace Melsatra.AdsService
{
    public interface IAdsService
    {
        bool HasAds(string zoneKey);

        void PlayAd(string zoneKey, Action<bool> onFinished);
    }

    /// <summary>Stand-in for the ad network: it has an ad unless told otherwise, and reports it played.</summary>
    public class AdsService : IAdsService
    {
        public bool AdAvailable { get; set; } = true;

        public bool HasAds(string zoneKey) { return AdAvailable; }

        public void PlayAd(string zoneKey, Action<bool> onFinished)
        {
            UnityEngine.Debug.Log("ad played: " + zoneKey);
            onFinished?.Invoke(true);
        }
    }
}
