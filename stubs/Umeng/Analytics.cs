// Stand-in for the Umeng analytics SDK (the service can't be had here): each event is a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Console.WriteLine("[analytics] start " + channelId); }
        public static void Event(string eventId) { Console.WriteLine("[analytics] event " + eventId); }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Console.WriteLine("[analytics] event " + eventId + " " + string.Join(" ", attributes.Select(a => a.Key + "=" + a.Value)));
        }
    }
}
