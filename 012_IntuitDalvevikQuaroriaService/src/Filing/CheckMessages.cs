/*
 * Two plain holders for reply messages, one for customer service and one for history that also
 * names the form; reply times are kept as strings and never parsed here.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public class CustomerServiceMessageItem
    {
        public string ReplyDateTime
        {
            get;
            set;
        }

        public string ReplyMessage
        {
            get;
            set;
        }
    }

    public class HistoryMessageItem
    {
        public string ReplyDateTime
        {
            get;
            set;
        }

        public string FormName
        {
            get;
            set;
        }

        public string ReplyMessage
        {
            get;
            set;
        }
    }
}
