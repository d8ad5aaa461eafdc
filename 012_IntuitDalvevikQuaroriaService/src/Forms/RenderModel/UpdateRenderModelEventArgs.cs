/*
 * Carries a form's width and height to render-model update handlers; the constructor stores both
 * values unchanged.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms.RenderModel
{
    public class UpdateRenderModelEventArgs : EventArgs
    {
        public UpdateRenderModelEventArgs(int width, int height)
        {
            this.FormWidth = width;
            this.FormHeight = height;
        }

        public int FormWidth { get; set; }
        public int FormHeight { get; set; }
    }

}
