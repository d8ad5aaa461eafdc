/*
 * Decides whether print items' marshalled content counts as final. A form-set item treats blank
 * marshal data as final and otherwise asks the inherited GetContentFinal. It allows printing when
 * the content is final or when a process-wide static flag is set. A form item judges only the last
 * entry of its marshal list.
 */
using Intuit.Dalvevik.Tool;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    public class FormSetPrintItem : PrintItem
    {
        /// <summary>
        /// Shared by all instances, so reads and writes of the flag are serialized across threads.
        /// </summary>
        private static object lockNonFinalFormsFlag = new object();
        private static bool myIsPrintingNonFinalFormsChecked = false;

        public FormSetPrintItem(string identifier, string description) : base(identifier, description)
        {

        }

        public String MarshalData { get; set; }
        public String FormSetId { get; set; }

        public Boolean IsContentFinal
        {
            get
            {
                // Null, empty or whitespace-only data is treated as final without calling
                // GetContentFinal.
                if (String.IsNullOrWhiteSpace(MarshalData))
                {
                    return true;
                }

                return GetContentFinal(MarshalData);
            }
        }

        public Boolean IsPrintingAllowed
        {
            get
            {
                if (IsContentFinal)
                {
                    return true;
                }

                // Non-final content prints only when the static flag is set, so setting it affects
                // every form-set item at once.
                return IsPrintingNonFinalFormsChecked;
            }
        }

        public static Boolean IsPrintingNonFinalFormsChecked
        {
            get
            {
                lock (lockNonFinalFormsFlag)
                {
                    return myIsPrintingNonFinalFormsChecked;
                }
            }
            set
            {
                lock (lockNonFinalFormsFlag)
                {
                    myIsPrintingNonFinalFormsChecked = value;
                }
            }
        }       
    }

    public class FormPrintItem : PrintItem
    {
        public FormPrintItem(String identifier, String description, int estimatedPages) : base(identifier, description, estimatedPages)
        {
        }

        public List<String> FormMarshalList { get; set; }

        public Boolean IsContentFinal
        {
            get
            {
                // A list that was never set counts as final.
                if(FormMarshalList == null)
                {
                    return true;
                }

                // Only the last entry decides. An empty list yields null, which the next line
                // treats as final.
                var marshalData = FormMarshalList.LastOrDefault();

                return String.IsNullOrWhiteSpace(marshalData) || GetContentFinal(marshalData);
            }
        }
    }
}
