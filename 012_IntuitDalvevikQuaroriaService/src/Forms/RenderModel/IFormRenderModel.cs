/*
 * Holds the UI elements drawn for a form and signals rebuilds through RenderModelUpdated. Table
 * controls come back either as all rows, one list per row, or as a single row chosen by index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel
{
    public interface IFormRenderModel
    {
        List<UIElement> Primitives { get; }
        void UpdateRenderModel();
        bool IsTableHorizontal(int tableIndex);
        void DisposeResources();

        List<List<UIElement>> GetTableControls(int tableIndex);
        List<UIElement> GetTableControls(int tableIndex, int iRow);

        event EventHandler<UpdateRenderModelEventArgs> RenderModelUpdated;
    }

    public enum LineStyle
    {
        Solid,
        Dashed,
        Dotted
    }
}
