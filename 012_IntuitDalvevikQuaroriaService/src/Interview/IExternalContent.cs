/*
 * Returns a Windows Forms UserControl for a system name, file name and content string.
 */
using System.Windows.Forms;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public interface IExternalContent
    {
        UserControl GetContentControl(string systemName, string fileName, string content);
    }
}
