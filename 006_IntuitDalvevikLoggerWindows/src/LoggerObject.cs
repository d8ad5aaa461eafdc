/*
 * Wraps a tag, level name and message into one object, serializes it to JSON under the keys "tag",
 * "levelName" and "message", and hands that string to the shared logger's Cloud method.
 */
using Newtonsoft.Json;

namespace Intuit.Dalvevik.LoggerWindows
{
    [JsonObject]
    public class LoggerObject
    {
        [JsonProperty(PropertyName = "tag")]
        public string Tag;

        [JsonProperty(PropertyName = "levelName")]
        public string LevelName;

        [JsonProperty(PropertyName = "message")]
        public object Message;

        public LoggerObject(string tag, string levelName, object message)
        {
            this.Tag = tag;
            this.LevelName = levelName;
            this.Message = message;
        }

        public void CloudLooging()
        {
            // Json.NET serializes Message as its own fields, not through its ToString, and the
            // shared instance is created on first access if none exists yet.
            LoggerWindows.WindowsLogger.WindowsLoggerInstance.Cloud(JsonConvert.SerializeObject(this));
        }
    }
}
