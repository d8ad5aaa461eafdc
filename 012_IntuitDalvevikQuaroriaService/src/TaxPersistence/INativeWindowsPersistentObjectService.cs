namespace Intuit.Dalvevik.Quaroria.Service.TaxPersistence
{
    /// <summary>
    /// Defines the INativeWindowsPersistentObjectService interface.
    /// </summary>
    public interface INativeWindowsPersistentObjectService
    {
        /// <summary>
        /// Stores dynamic state.
        /// </summary>
        /// <param name="persistentObjectType">Key to store against, this has to be the object name that needs to be persistent.</param>
        /// <param name="dataType">this is the object state that needs to accompany the object when it is persisted.</param>
        /// <param name="value">is this the object that needs to be persisted.</param>
        void StoreData(string persistentObjectType, string dataType, object value);

        /// <summary>
        /// Retrieves the persisted object state.
        /// </summary>
        /// <param name="objectType">Key to retrieve agsinst, this has to be the object name that needs to be persistent.</param>
        /// <param name="dataType">this is the object state that needs to accompany the object when it is persisted.</param>
        /// <returns>Retrieves the perdisted object retrieved against key specified.</returns>
        object RetrieveData(string objectType, string dataType);

        /// <summary>Serializes the object.</summary>
        /// <returns>
        /// Byte array of the dynamic object.
        /// </returns>
        byte[] Serialize();

        /// <summary>Deserializes the source.</summary>
        /// <param name="nativeData">Data to deserialize an object.</param>
        void Deserialize(byte[] nativeData);
    }
}
