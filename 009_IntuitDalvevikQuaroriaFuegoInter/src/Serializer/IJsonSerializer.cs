using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Serializer
{
    /// <summary>
    /// JSON serializer abstraction so the implementation can be chosen at run time.
    /// </summary>
    public interface IJsonSerializer
    {
        /// <summary>
        /// Deserializes the specified json into an object of type T.
        /// </summary>
        /// <typeparam name="T">the type of object to deserialize into.</typeparam>
        /// <param name="json">The json string to deserialize.</param>
        /// <returns>Object of type T with the populated json data.</returns>
        T Deserialize<T>(string json);

        /// <summary>
        /// Serializes the object type into a json string.
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        string Serialize(object objectType);

        /// <summary>
        /// Parses the string passed.
        ///     Will return an object typed as dynamic
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        object ParseJsonForValue(string json);


        /// <summary>
        /// Fills the object passed in from the json rather than creating a new one.
        /// </summary>
        object DeserializeInto(object type, string json);


        /// <summary>
        /// Builds a flat JSON object; every value is written as a string.
        /// </summary>
        string CreateJsonFromDictionary(Dictionary<string, string> dictionary);

    }

    /// <summary>
    /// Which serializer implementation to use.
    /// </summary>
    public enum SerializerType
    {
        /// <summary>
        /// Most platform efficient
        /// </summary>
        Newtonsoft,
        /// <summary>
        /// Will be the best available to run on the current platform
        /// It will check availability based on a priority order between serializers
        /// </summary>
        BestAvailable
    }
}
