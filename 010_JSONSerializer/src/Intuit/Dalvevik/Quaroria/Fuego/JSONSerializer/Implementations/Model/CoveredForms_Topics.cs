/*
 * Two parallel views over JSON sections that pair a label with a "values" list, one of forms and
 * one of topics. Both keep concrete types in private fields filled by deserialization and expose
 * them through interfaces.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using global::JSONSerializer.Model;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class CoveredForms : ICoveredForms
    {
        [JsonProperty("label")]
        private Label _label;
        public ILabel Label
        {
            get { return _label; }
            // The setter has an empty body, so an assigned label is dropped and only
            // deserialization sets the field.
            set { }
        }

        [JsonProperty("values")]
        private List<Form> _forms;
        /// <summary>
        /// Returns null when "values" was absent, otherwise a new List&lt;IForm&gt; on each read.
        /// Assignments are discarded, and Topics below behaves the same way.
        /// </summary>
        public List<IForm> Forms
        {
            get
            {
                if (_forms == null)
                {
                    return null;
                }

                return _forms.ToList<IForm>();
            }
            set { }
        }
    }

    public class CoveredTopics : ICoveredTopics
    {
        [JsonProperty("label")]
        private Label _label;
        public ILabel Label
        {
            get { return _label; }
            set { }
        }

        [JsonProperty("values")]
        private List<Topic> _topics;
        public List<ITopic> Topics
        {
            get
            {
                if (_topics == null)
                {
                    return null;
                }

                return _topics.ToList<ITopic>();
            }
            set { }
        }
    }
}
