using System.Windows.Controls;
using System;
using System.Windows;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// public interface that handles the requesting and viewing of the Pdf Files
    /// </summary>
    public interface IFormsService
    {
        /// <summary>
        /// Gets the form viewer.
        /// </summary>
        /// <param name="formAddress">The form address.</param>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <param name="elementIndex">Index of the element.</param>
        /// <returns></returns>
        UserControl GetFormViewer(string formAddress, int fieldIndex, int elementIndex, double initialZoom, bool autoClose, bool setInitialFocus);
        
        /// <summary>
        /// Sets the context.
        /// </summary>
        /// <param name="formViewer">The form viewer.</param>
        /// <param name="formAddress">The form address.</param>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <param name="elementIndex">Index of the element.</param>
        void SetContext(UserControl formViewer, string formAddress, int fieldIndex, int elementIndex);
        /// <summary>
        /// Pairs with GetFormViewer. Each viewer obtained there is meant to be released through
        /// this call.
        /// </summary>
        void DisposeViewer(UserControl formViewer);

        /// <summary>
        /// Sets the Zoom Level
        /// </summary>
        void SetZoomLevel(UserControl formViewer, double zoomLevel);

        /// <summary>
        /// Closes views of the given form address. CloseFormView lets hosts react when a view
        /// closes.
        /// </summary>
        void CloseForm(string formAddress);
        event EventHandler<System.EventArgs> CloseFormView;

        /// <summary>
        /// Callers check this before offering forms mode at all.
        /// </summary>
        bool IsFormsModeSupported();
    }
}
