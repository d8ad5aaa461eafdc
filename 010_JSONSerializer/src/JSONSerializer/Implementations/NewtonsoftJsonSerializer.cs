/*
 * Wraps the Newtonsoft.Json library behind IJsonSerializer. It offers generic serialization both
 * ways, a lookup that maps an interface's simple name to a concrete model class to deserialize
 * into, raw parsing into a JObject, and building an indented JSON object from a string dictionary.
 * The three conversion methods rethrow any failure as JsonSerializationException with the original
 * exception as the inner one. ParseJsonForValue and CreateJsonFromDictionary let Newtonsoft's own
 * exceptions propagate. The class has no fields, so calls do not depend on each other or on call
 * order.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Serializer;
using JSONSerializer.Model;
using Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Config;
using Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model;
using Action = JSONSerializer.Model.Action;

namespace JSONSerializer.Implementations
{
    // Serializer to implement newtonsoft.json library
    public class NewtonsoftJsonSerializer : IJsonSerializer
    {
        public T Deserialize<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                // The message embeds the whole input string, so a large payload produces an
                // equally large exception message.
                throw new JsonSerializationException("NewtonsoftJsonSerializer->Deserialize()  - Unable to deserialize JSON: " + json, e);
            }
        }

        public string Serialize(dynamic objectType)
        {
            try
            {
                return JsonConvert.SerializeObject(objectType);
            }
            catch (Exception e)
            {
                // The message does not include the object being serialized; only the inner
                // exception says what failed.
                throw new JsonSerializationException("NewtonsoftJsonSerializer->Serialize()  - Unable to Serialize View Definiton", e);
            }
        }

        public object DeserializeInto(dynamic type, string json)
        {
            dynamic deserialize = null;

            // A null type skips this check and falls through to the untyped default case below. A
            // type whose Name is empty returns null without reading the JSON.
            if (type != null && string.IsNullOrEmpty(type.Name))
            {
                return null;
            }

            //get Namespace from type to choose appropriate de-serializer.
            string typeNamespace = type == null ? "" : type.Name.ToString();

            try
            {
                // Dispatch compares only the simple name, with no namespace. For example, a type
                // whose Name is "IViewDefinition" yields a ViewDefinition instance. Two interfaces
                // sharing a simple name would map to the same class.
                switch (typeNamespace)
                {
                    case "IResultTextAsset":
                        deserialize = JsonConvert.DeserializeObject<ResultTextAsset>(json);
                        break;
                    case "IInputAsset":
                        deserialize = JsonConvert.DeserializeObject<InputAsset>(json);
                        break;
                    case "ITextAsset":
                        deserialize = JsonConvert.DeserializeObject<TextAsset>(json);
                        break;
                    case "IViewDefinition":
                        deserialize = JsonConvert.DeserializeObject<ViewDefinition>(json);
                        break;
                    case "ILabelAsset":
                        deserialize = JsonConvert.DeserializeObject<LabelAsset>(json);
                        break;
                    case "IListAsset":
                        deserialize = JsonConvert.DeserializeObject<ListAsset>(json);
                        break;
                    case "IImageAsset":
                        deserialize = JsonConvert.DeserializeObject<ImageAsset>(json);
                        break;
                    case "IChoiceAsset":
                        deserialize = JsonConvert.DeserializeObject<ChoiceAsset>(json);
                        break;
                    case "IMultiselectAsset":
                        deserialize = JsonConvert.DeserializeObject<MultiselectAsset>(json);
                        break;
                    case "IMultiInputAsset":
                        deserialize = JsonConvert.DeserializeObject<MultiInputAsset>(json);
                        break;
                    case "ICompositeAsset":
                        deserialize = JsonConvert.DeserializeObject<CompositeAsset>(json);
                        break;
                    case "IDistinctionAsset":
                        deserialize = JsonConvert.DeserializeObject<DistinctionAsset>(json);
                        break;
                    case "ICollectionAsset":
                        deserialize = JsonConvert.DeserializeObject<CollectionAsset>(json);
                        break;
                    case "ISplashCollectionAsset":
                        deserialize = JsonConvert.DeserializeObject<SplashCollectionAsset>(json);
                        break;
                    case "ITabularDataAsset":
                        deserialize = JsonConvert.DeserializeObject<TabularDataAsset>(json);
                        break;
                    case "IVideoAsset":
                        deserialize = JsonConvert.DeserializeObject<VideoAsset>(json);
                        break;
                    case "IFieldCollectionAsset":
                        deserialize = JsonConvert.DeserializeObject<FieldCollectionAsset>(json);
                        break;
                    case "ISimpleTextAsset":
                        deserialize = JsonConvert.DeserializeObject<SimpleTextAsset>(json);
                        break;
                    case "INavigationActionResult":
                        deserialize = JsonConvert.DeserializeObject<NavigationActionResult>(json);
                        break;
                    case "IDataType":
                        deserialize = JsonConvert.DeserializeObject<DataType>(json);
                        break;
                    case "IAction":
                        // Action here is the alias declared at the top for
                        // JSONSerializer.Model.Action, not System.Action.
                        deserialize = JsonConvert.DeserializeObject<Action>(json);
                        break;
                    case "IGenericLayoutConfig":
                        deserialize = JsonConvert.DeserializeObject<GenericLayoutConfig>(json);
                        break;
                    case "IGatewayActions":
                        // The fully qualified name pins this class to the Implementations.Model
                        // namespace, since both model namespaces are imported.
                        deserialize = JsonConvert.DeserializeObject<Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model.GatewayActions>(json);
                        break;
                    case "IActionAsset":
                        deserialize = JsonConvert.DeserializeObject<Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model.ActionAsset>(json);
                        break;
                    default:
                        // Unmatched or null types get Newtonsoft's untyped result, such as a
                        // JObject for an object literal, instead of a model class.
                        deserialize = JsonConvert.DeserializeObject(json);
                        break;
                }
            }
            catch (Exception e)
            {
                // Only the type name goes into the message, unlike Deserialize, which includes the
                // JSON text.
                throw new JsonSerializationException("NewtonsoftJsonSerializer->DeserializeInto()  - Unable to De-Serialize : " + typeNamespace + " \n", e);
            }

            return deserialize;
        }

        public object ParseJsonForValue(string json)
        {
            // The input must be a JSON object. Text such as "[1]" makes JObject.Parse throw, and
            // that exception is not wrapped here.
            JObject Value = JObject.Parse(json);
            return Value;
        }

        public string CreateJsonFromDictionary(Dictionary<string, string> dictionary)
        {
            StringBuilder messageBuilder = new StringBuilder();
            // A null dictionary returns an empty string rather than "{}".
            if (dictionary != null)
            {
                StringWriter stringWriter = new StringWriter(messageBuilder);
                // Disposing the writer at the end of this block flushes pending output into
                // messageBuilder before it is read at the return.
                using (JsonWriter writer = new JsonTextWriter(stringWriter))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, string> entry in dictionary)
                    {
                        // Properties are written in the dictionary's enumeration order. For
                        // example, {"a":"1"} comes out as an indented object with one property.
                        writer.WritePropertyName(entry.Key);
                        // A null value is written as JSON null.
                        writer.WriteValue(entry.Value);
                    }
                    writer.WriteEndObject();
                }
            }
            return messageBuilder.ToString();
        }

    }
}
