using System.Collections.Generic;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
   [JsonObject]
   public class ExperimentBucket
   {
      // asigned bucket
      public string assignment { get; set; }

      //cache response
      public bool cache { get; set; }

      // active status
      public string status { get; set; }

      // bucket payload 
      public string payload { get; set; }
   }

   /// <summary>
   /// Class used for JSON parsing for results. Failed to be simplified. JSON parsing with Dictionary was not properly.
   /// </summary>
   public class ExperimentEvent
   {
      /// <summary>
      /// Public fields mapped to lowercase JSON keys by JsonProperty.
      /// </summary>
      [JsonProperty("name")]
      public string Name;
      [JsonProperty("payload")]
      public string Payload;
   }

   [JsonObject]
   public class ExperimentEvents
   {
      /// <summary>
      /// Stays null when the JSON has no events key.
      /// </summary>
      public ExperimentEvent[] events { get; set; }
   }
}
