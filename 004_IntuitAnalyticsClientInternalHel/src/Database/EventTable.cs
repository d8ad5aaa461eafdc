using System;
using Intuit.Analytics.Client.Internal.Helper;
using SQLite;

namespace Intuit.Analytics.Client.Internal.Database
{
    /// <summary>
    /// One cached event as JSON with its application and session rows. A new event is QUEUED
    /// and created now (UTC); Status becomes the HTTP code when its upload fails.
    /// </summary>
    public class EventTable
    {
        [PrimaryKey, AutoIncrement]
        public int EventId { get; set; }

        public int AppId { get; set; }

        public int SessionId { get; set; }

        public string JSONData { get; set; }

        public DateTime CreatedTime { get; set; } = DateTime.UtcNow;

        public string Status { get; set; } = EventStatus.QUEUED;
    }
}
