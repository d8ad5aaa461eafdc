/*
 * Turns an incoming ExpandoObject message into typed payloads and dispatches it by category to an
 * INativeInteractionDelegate. messageNative first converts the object, including every nested
 * ExpandoObject and list, into plain dictionaries and lists. It then reads category, command and
 * context, picks the payload dictionary, and builds a SandBoxResponse whose payload
 * getObjectformDict fills by reflection. Some categories give the delegate the typed response,
 * others the raw converted dictionary, and only the data category returns a non-null string.
 */
using Intuit.AppShell.Native.ResponseModel;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.WindowsAppShell
{
    public class AsyncBoundObject
    {
        private INativeInteractionDelegate nativeInteractionDelegate;
        public AsyncBoundObject(INativeInteractionDelegate nativeInteractionDelegate)
        {
            this.nativeInteractionDelegate = nativeInteractionDelegate;
        }

        /// <summary>
        /// Creates T through its public parameterless constructor and copies each entry whose key
        /// exactly matches a public property name, skipping null values and unknown keys. A null
        /// dict returns default(T), and a value of the wrong type makes SetValue throw. Example:
        /// {eventName:"open", extra:1} into AnalyticsEvent sets eventName to "open" and ignores
        /// extra.
        /// </summary>
        public T getObjectformDict<T>(Dictionary<string, object> dict) 
        {
            if(dict == null)
            {
                return (T)(default(T));
            }

            Type type = typeof(T);
            var obj =  Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> kvp in dict)
            {
                if(kvp.Key != null && kvp.Value != null && obj.GetType().GetProperty(kvp.Key) != null )
                {
                    type.GetProperty(kvp.Key).SetValue(obj, kvp.Value);
                }
            }

            var typedObj = (T)obj;

            return typedObj;
        }

        /// <summary>
        /// Appends the string form of every value in each dictionary to dataList, dropping the
        /// keys; dataList must already exist, and each list element must be a
        /// Dictionary&lt;string,object&gt; or the foreach cast throws. Example: [{a:"x", b:2},
        /// {c:"y"}] adds "x", "2", "y".
        /// </summary>
        private Data populateDataList(Data dataPayload , List<object> list)
        {
            foreach (Dictionary<string, object> data in list)
            {
                foreach (KeyValuePair<string, object> kvp in data)
                {
                    dataPayload.dataList.Add(kvp.Value.ToString());
                }
            }
            return dataPayload;
        }


        /// <summary>
        /// Always throws a plain Exception with a fixed message.
        /// </summary>
        public void Error()
        {
            throw new Exception("This is an exception coming from C#");
        }

        private Dictionary<string,object> ConvertExpandoObjectToDictionary(ExpandoObject obj)
        {
            return performConversionOfObject(obj) as Dictionary<string, object>;
        }

        /// <summary>
        /// Recursively rebuilds the value: an ExpandoObject becomes a
        /// Dictionary&lt;string,object&gt;, an IList&lt;object&gt; becomes a new
        /// List&lt;object&gt;, and anything else is returned unchanged. This is why the casts to
        /// Dictionary&lt;string,object&gt; and List&lt;object&gt; in messageNative succeed for
        /// nested data.
        /// </summary>
        private object performConversionOfObject(object obj)
        {
            if (obj is ExpandoObject)
            { 
                var dictObj = new Dictionary<string, Object>();
                
                foreach (var item in new Dictionary<string,Object>(obj as IDictionary<string, dynamic>))
                {
                    var finalValue = performConversionOfObject(item.Value);
                    dictObj.Add(item.Key, finalValue);
                }
                return dictObj;
            }
            else if (obj is IList<object>)
            {
                var listObj = new List<object>();
                foreach(var item in obj as IList<object>)
                {
                    listObj.Add(performConversionOfObject(item)); 
                }
                return listObj;
            }
            return obj;
        }
        
        /// <summary>
        /// Returns null for a null input and for every category except data. Category defaults to
        /// an empty string, so a message with no category reaches defaultHandler.
        /// </summary>
        public string messageNative(ExpandoObject expandoObject)
        {
            if (expandoObject == null)
            {
                return null;
            }
            var message = ConvertExpandoObjectToDictionary(expandoObject);
            if (message == null)
            {
                return null;
            }
            Dictionary<string,object> payloadDictionary = new Dictionary<string,object>();
            var response = new SandBoxResponse();
            var msgContext = new MessageContext();
            string category = string.Empty;
            if (message.ContainsKey(EventConstants.category) && message[EventConstants.category] != null)
            {
                category = message[EventConstants.category].ToString();
                response.category = category;
            }
            string command = string.Empty;
            if (message.ContainsKey(EventConstants.command) && message[EventConstants.command] != null)
            {
                command = message[EventConstants.command].ToString();
                response.command = command;
            }

            Data dataPayload = new Data();
            dataPayload.dataList = new List<string>();
            // The context must be a nested object in the message, so that it was converted to a
            // dictionary, or this cast throws InvalidCastException.
            if (message.ContainsKey(EventConstants.context) && message[EventConstants.context] != null)
            {
                payloadDictionary = (Dictionary<string, object> )message[EventConstants.context]; 
                response.messageContext = getObjectformDict<MessageContext>(payloadDictionary);
            }

            // For webShellEvent the payload key is not read, so payloadDictionary stays as set
            // above: the context dictionary if one was present, otherwise empty.
            if (!string.Equals(category, CategoryConstants.webShellEvent))
            {
                if (message.ContainsKey(EventConstants.payload) && message[EventConstants.payload] != null)
                {
                    payloadDictionary = (Dictionary<string, object>)message[EventConstants.payload];
                }
            }

            // For widgetEvent, navigation, ui, help and unmatched categories, the whole converted
            // message is passed instead of the response.
            switch (category)
            {
                case CategoryConstants.analytics:
                    response.payload = getObjectformDict<AnalyticsEvent>(payloadDictionary);
                    nativeInteractionDelegate.analyticsEventHandler(response);
                    break;
                case CategoryConstants.logging:
                    response.payload = getObjectformDict<Logging>(payloadDictionary);
                    nativeInteractionDelegate.logEventHandler(response);
                    break;
                case CategoryConstants.webShellEvent:
                    response.payload = getObjectformDict<WebShellEvent>(payloadDictionary);
                    nativeInteractionDelegate.webShellEventHandler(response);
                    break;
                case CategoryConstants.widgetEvent:
                    nativeInteractionDelegate.widgetEventHandler(message);
                    break;
                case CategoryConstants.navigation:
                    nativeInteractionDelegate.navigationEventHandler(message);
                    break;
                case CategoryConstants.actions:
                    response.payload = getObjectformDict<DoAction>(payloadDictionary);
                    nativeInteractionDelegate.doActionEventHandler(response);
                    break;
                case CategoryConstants.data:
                    // The payload must hold a "data" list, or the indexer throws
                    // KeyNotFoundException. Example: payload {data:[{k:"v"}]} gives dataList
                    // ["v"].
                    response.payload = populateDataList(dataPayload, (List<Object>)payloadDictionary["data"]);
                    return nativeInteractionDelegate.dataEventHandler(response);
                case CategoryConstants.ui:
                    nativeInteractionDelegate.displayShellEventHandler(message);
                    break;
                case CategoryConstants.help:
                    nativeInteractionDelegate.showHelpTopicEventHandler(message);
                    break;
                default:
                    nativeInteractionDelegate.defaultHandler(message);
                    break;
            }
            return null;
        }
    }
}
