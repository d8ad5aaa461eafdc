/*
 * Adds and removes callbacks for a form id, field id and element index.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;

    public interface IFieldChangeNotifications
    {
        /// <summary>
        /// The handler is an Action taking two strings and an int, the same shape as that key.
        /// </summary>
        void AddNotification(string formId, string fieldId, int elementIndex, Action<string, string, int> handler);

        void RemoveNotification(string formId, string fieldId, int elementIndex, Action<string, string, int> handler);

        void RemoveAllNotifications();
    }
}
