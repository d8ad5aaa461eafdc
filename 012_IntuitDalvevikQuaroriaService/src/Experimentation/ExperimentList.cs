/*
 * Shapes for experiment data read or written as JSON with Newtonsoft: a list of assignments, each
 * with payload, assignment, label and status as strings, plus a description of one bucket.
 * Property names serve as the JSON member names as they stand.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
   
namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
   [JsonObject]
   public class ExperimentList
   {
      public List<ExperimentDetail> assignments { get; set; }
   }

   [JsonObject]
   public class ExperimentDetail
   {
      public string payload { get; set; }
      public string assignment { get; set; }
      public string experimentLabel { get; set; }
      public string status { get; set; }
   }

   [JsonObject]
   public class BucketDetail
   {
      // bucket name
      public string label { get; set; }

      // label to the experiment
      public string experimentID { get; set; }
      
      // percentage of that bucket population
      public float allocationPercent { get; set; }
      
      // bucket description
      public string description { get; set; }
      
      // payload
      public string payload { get; set; }
      
      // active status
      public string state { get; set; }

      /// <summary>
      /// False when the JSON omits it.
      /// </summary>
      public bool isControl { get; set; }
   }
}
