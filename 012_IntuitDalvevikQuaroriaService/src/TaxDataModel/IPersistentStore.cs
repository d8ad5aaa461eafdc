/*
 * String key-value store that has an explicit LoadPersistence step.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public interface IPersistentStore
    {
        void StoreValue(string key, string value);

        string GetValue(string key);

        void LoadPersistence();
    }
}
