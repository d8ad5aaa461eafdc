/*
 * Holds a form's "asset" JSON value as an untyped object, which Json.NET fills with a JToken or a
 * primitive.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model
{
    public class Form : IForm
    {      
        [JsonProperty("asset")] 
        public Object Asset { get; set; }
    }
}
