/*
 * Summary group model whose "values" list holds SummaryGroupValue wrappers around SummaryField and
 * whose "actions" list holds Action items. Both getters return null when the key was absent,
 * otherwise a new interface-typed list, and both setters drop the assigned value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryGroup : SimpleAsset, ISummaryGroup
    {
        [JsonProperty("values")]
        private List<SummaryGroupValue> _Values;
        public List<ISummaryGroupValue> Values
        {
            get
            {
                if (null == _Values)
                { return null; }

                return _Values.ToList<ISummaryGroupValue>();
            }
            set { }
        }

        [JsonProperty("actions")]
        private List<Action> _Actions;
        public List<IAction> Actions
        {
            get
            {
                if (null == _Actions)
                { return null; }

                return _Actions.ToList<IAction>();
            }
            set { }
        }
    }
}
