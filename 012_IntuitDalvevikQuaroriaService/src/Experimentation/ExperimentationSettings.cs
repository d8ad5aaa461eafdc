/*
 * JSON-shaped settings naming an application and user and listing experiments with state, bucket
 * and payload; ExperimentList is a public field, which Newtonsoft still serializes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
   [JsonObject]
   public class ExperimentSettings
   {
      public string ApplicationName { get; set; }
      public string UserId { get; set; }
      public List<ExperimentParams> ExperimentList;
   }

   [JsonObject]
   public class ExperimentParams
   {
      public string Name { get; set; }
      public string State { get; set; }
      public string Bucket { get; set; }
      public string Payload { get; set; }
   }
}
