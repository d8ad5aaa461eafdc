using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Serializer;
using JSONSerializer.Implementations;

namespace JSONSerializer
{
    public static class JsonSerializer
    {
        /// <summary>
        /// An IJsonSerializer instance can be retrieved using this call
        /// </summary>
        /// <param name="type">SerializerType enumeration defines the various serialization frameworks supported</param>
        /// <returns>IJsonSerializer framework that implements the various json serialization calls</returns>
        public static IJsonSerializer GetSerializer(SerializerType type)
        {
            // Returns null for any type without a case, so callers must check the result.
            switch (type)
            {
                // BestAvailable has no case body of its own and falls through, so it also gets the
                // Newtonsoft implementation.
                case SerializerType.BestAvailable:

                // com.newtonsoft.json wrapper
                case SerializerType.Newtonsoft:
                    // A new instance on every call; the serializer keeps no state.
                    return new NewtonsoftJsonSerializer();

                default:
                    break;
            }
            return null;
        }
    }

}
