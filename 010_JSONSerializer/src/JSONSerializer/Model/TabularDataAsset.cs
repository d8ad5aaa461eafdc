/*
 * Models a data table read from JSON: optional header, footer, label and metadata, lists of rows
 * and modifiers, and an applicability string. Each nested part lives in a private concrete-typed
 * field bearing the JSON key, because Json.NET needs a class it can construct, and is exposed
 * through its interface type. Setters cast back to the concrete type, so any other implementation
 * throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;
using Intuit.Dalvevik.Quaroria.UXPlayer.Service.Core;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class TabularDataAsset : SimpleAsset, ITabularDataAsset, IModifiers, IDataGridAsset, IApplicabilityAsset
    {
        [JsonProperty("header")]
        private Header _Header;
        public IHeader Header
        {
            get { return _Header; }
            set { _Header = (Header)value; }
        }

        [JsonProperty("rows")]
        private List<Row> _Rows;
        public List<IRow> Rows
        {
            // Null means the JSON had no "rows"; otherwise every read copies the list, so a table
            // of 3 rows returns a new 3-item List<IRow> on each access.
            get
            {
                if (_Rows == null)
                    return null;
                return _Rows.ToList<IRow>();
            }
            // Assignments are dropped; rows come only from deserialization into the private field.
            set { ;}
        }

        [JsonProperty("footer")]
        private Footer _Footer;
        public IFooter Footer
        {
            get { return _Footer; }
            set { _Footer = (Footer)value; }
        }

        [JsonProperty("metaData")]
        private TabularDataMetaData _MetaData;
        public ITabularDataMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (TabularDataMetaData)value; }
        }

        [JsonProperty("label")]
        private Label _Label;
        public ILabel Label
        {
            get { return _Label; }
            set { _Label = (Label)value; }
        }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;
        public List<IModifier> Modifiers
        {
            // Same rule as Rows: null when absent, otherwise a new list per read.
            get
            {
                if (_Modifiers == null)
                    return null;
                return _Modifiers.ToList<IModifier>();
            }
            set { ;}
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }
    }
}
