/*
 * Three places feedback can start from, with Help as the default value.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    public enum FeedbackStartContext
    {
        Help,
        NavBar,
        GuideMe
    }
}
