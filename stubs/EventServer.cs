// Stand-in for the game's event server: it answers from event.txt under persistentDataPath, which a
// run or a test writes (lines "EventId=1", "TowerId=7", "Icon=icon_event", "StartTime=<unix s>",
// "EndTime=<unix s>"). No file, no event.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MTD.Services
{
    public class ServerEvent
    {
        public int EventId;
        public int TowerId;
        public string Icon;
        public long StartTime;
        public long EndTime;
    }

    public static class EventServer
    {
        public static ServerEvent Fetch()
        {
            string path = Path.Combine(Application.persistentDataPath, "event.txt");
            if (!File.Exists(path))
            {
                return null;
            }
            var values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            values.TryGetValue("Icon", out string icon);
            return new ServerEvent
            {
                EventId = values.TryGetValue("EventId", out var id) ? int.Parse(id) : 0,
                TowerId = values.TryGetValue("TowerId", out var tower) ? int.Parse(tower) : 0,
                Icon = icon,
                StartTime = values.TryGetValue("StartTime", out var start) ? long.Parse(start) : 0,
                EndTime = values.TryGetValue("EndTime", out var end) ? long.Parse(end) : 0,
            };
        }
    }
}
