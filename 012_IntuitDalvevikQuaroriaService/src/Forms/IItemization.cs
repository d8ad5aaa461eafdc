/*
 * Removes an itemization, or checks it for user data, at a form address, field index and element
 * index.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public interface IItemization
    {
        void RemoveItemization(string formAddress, int fieldIndex, int elementIndex);
        bool HasUserData(string formAddress, int fieldIndex, int elementIndex);
    }
}
