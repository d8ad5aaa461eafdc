/*
 * Input-group model keeping "values" as raw objects and "actions" in a public field that Actions
 * copies into a new interface-typed list on each read, or null when absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class InputGroupAsset : SimpleAsset, IInputGroupAsset
    {
        [JsonProperty("values")]
        public List<object> Values { get; set; }

        [JsonProperty("actions")]
        public List<Action> _Actions;
        public List<IAction> Actions
        {
            get
            {
                if (null == _Actions)
                { return null; }
                return _Actions.ToList<IAction>();
            }
            // The value is discarded; set _Actions directly to change the actions.
            set { }
        }
    }
}
