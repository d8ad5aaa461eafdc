/*
 * Multi-input model whose label, value and metaData bind through private concrete fields behind
 * casting setters, so assigning another implementation throws InvalidCastException. The "value"
 * key holds an InputGroup, which in turn nests an InputGroupAsset. Actions returns null when no
 * actions were read, otherwise a new List<IAction> built from _Actions on each get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;

using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class MultiInputAsset : SimpleAsset, IMultiInputAsset
    {
        [JsonProperty("label")]
        private Label _Label;
        public ILabel Label
        {
            get { return _Label; }
            set { _Label = (Label)value; }
        }

        [JsonProperty("value")]
        private InputGroup _Value;
        public IInputGroup Value
        {
            get { return _Value; }
            set { _Value = (InputGroup)value; }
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
            // Assignments are discarded; only the "actions" JSON key fills _Actions here.
            set { }
        }

        [JsonProperty("metaData")]
        private MetaData _MetaData;
        public IMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (MetaData)value; }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        [JsonProperty("binding")]
        public string Binding { get; set; }
    }
}
