/*
 * Holds a gateway's affirmative, negative and previous actions plus a binding string. Each action
 * is deserialized from its own JSON key into the concrete Action type.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using global::JSONSerializer.Model;
    using Newtonsoft.Json;

    public class GatewayActions : IGatewayActions
    {
        [JsonProperty("affirmativeAction")]
        private Action _affirmativeAction;
        /// <summary>
        /// The setter casts to Action, so any other IAction implementation throws
        /// InvalidCastException. NegativeAction and PrevAction follow the same rule.
        /// </summary>
        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAction AffirmativeAction
        {
            get { return this._affirmativeAction; }
            set { this._affirmativeAction = (Action)value; }
        }

        [JsonProperty("negativeAction")]
        private Action _negativeAction;
        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAction NegativeAction
        {
            get { return this._negativeAction; }
            set { this._negativeAction = (Action)value; }
        }

        [JsonProperty("prevAction")]
        private Action _prevAction;
        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAction PrevAction
        {
            get { return this._prevAction; }
            set { this._prevAction = (Action)value; }
        }

        [JsonProperty("binding")]
        public string Binding { get; set; }
    }
}
