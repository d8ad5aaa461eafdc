/*
 * Totals row model: a SimpleLabel plus "values" of SummaryTotalValue, each wrapping a SummaryItem,
 * and "actions". Values and Actions return null when their key was absent, otherwise a new
 * interface-typed list per read, and their setters discard assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryTotal : SimpleAsset, ISummaryTotal
    {
        [JsonProperty("label")]
        private SimpleLabel _Label;
        public ISimpleLabel Label
        {
            get { return _Label; }
            set { _Label = (SimpleLabel)value; }
        }

        [JsonProperty("values")]
        private List<SummaryTotalValue> _Values;
        public List<ISummaryTotalValue> Values
        {
            get
            {
                if (null == _Values)
                { return null; }

                // ToList copies, so edits to the returned list never reach _Values.
                return _Values.ToList<ISummaryTotalValue>();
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
