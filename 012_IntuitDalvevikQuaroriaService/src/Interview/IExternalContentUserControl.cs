/*
 * A control that holds a system name, file name and content, with a separate InitializeControl
 * step.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public interface IExternalContentUserControl
    {
        string SystemName { get; set; }
        string FileName { get; set; }
        string Content { get; set; }
        void InitializeControl();
    }
}
