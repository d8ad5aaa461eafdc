/*
 * Top of the summary tree: "values" holds SummaryCollectionValue items, each wrapping a
 * SummaryGroup, and "totals" wraps a SummaryTotal. The values, actions and modifiers lists are
 * stored as concrete types and exposed as interface lists that are null when the key was absent
 * and freshly copied on each read. Their setters discard the assigned value, and Totals casts on
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryCollection : SimpleAsset, ISummaryCollection
    {
        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("values")]
        private List<SummaryCollectionValue> _Values;
        public List<ISummaryCollectionValue> Values
        {
            get
            {
                if (null == _Values)
                { return null; }

                // Copies into a List<ISummaryCollectionValue>, so changes to the result do not
                // reach _Values.
                return _Values.ToList<ISummaryCollectionValue>();
            }
            set { }
        }

        [JsonProperty("modelUUIDs")]
        public List<string> ModelUUIDs { get; set; }

        [JsonProperty("totals")]
        private Totals _Totals;
        public ITotals Totals
        {
            get { return _Totals; }
            set { _Totals = (Totals)value; }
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

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;
        public List<IModifier> Modifiers
        {
            get
            {
                if (null == _Modifiers)
                { return null; }

                return _Modifiers.ToList<IModifier>();
            }
            set { }
        }
    }
}
