using System;
using System.ComponentModel;

namespace MTD.Services
{
    /// <summary>
    /// The special event that the event server announces. Each refresh raises EventOn as a property
    /// change, so the HUD follows the event as last announced.
    /// </summary>
    public class ServerEventService : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _eventOn;
        private long _startTime;
        private long _endTime;

        public bool EventOn
        {
            get { return _eventOn; }
            private set
            {
                _eventOn = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EventOn)));
            }
        }

        public int EventId { get; private set; }

        public int TowerId { get; private set; }

        public string EventIcon { get; private set; }

        private static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>An announced event is on until it ends; before its start it is waiting.</summary>
        public void RefreshFromServer()
        {
            ServerEvent serverEvent = EventServer.Fetch();
            if (serverEvent != null && Now < serverEvent.EndTime)
            {
                EventId = serverEvent.EventId;
                TowerId = serverEvent.TowerId;
                EventIcon = serverEvent.Icon;
                _startTime = serverEvent.StartTime;
                _endTime = serverEvent.EndTime;
                EventOn = true;
            }
            else
            {
                EventOn = false;
            }
        }

        public bool IsEventWaitingStart()
        {
            return EventOn && Now < _startTime;
        }

        /// <summary>Seconds until the event ends.</summary>
        public long GetEventRemainTime()
        {
            return Math.Max(0, _endTime - Now);
        }
    }
}
