using System;

using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Object that reflects a tuple that indicates the status of forms available for an FormSet for START/EDIT, VIEW, AutoGenerateFederal, etc.
    /// </summary>
    public class FormsAvailableInfo
    {
        /// <summary>
        /// Get set form short name
        /// </summary>
        public string ShortName
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form full name
        /// </summary>
        public string FullName
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form description
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form display name
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form file date
        /// </summary>
        public string FileDate
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form print date
        /// </summary>
        public string PrintDate
        {
            get;
            set;
        }

        /// <summary>
        /// Get set form efile date
        /// </summary>
        public string EFileDate
        {
            get;
            set;
        }


        /// <summary>
        /// All the text arrives as strings, dates included. No parsing or checking is done here.
        /// </summary>
        public FormsAvailableInfo(string formshortname, string formfullname, string formdesc, string formfiledate, string formprintdate, string formefiledate)
        {
            this.ShortName = formshortname;
            this.FullName = formfullname;
            this.Description = formdesc;
            this.FileDate = formfiledate;
            this.PrintDate = formprintdate;
            this.EFileDate = formefiledate;
            // Lines joined with trailing newlines. For example "A", "B" and "C" give
            // "A\r\nB\r\nC\r\n". A null part becomes an empty line, not an exception.
            this.DisplayName = formshortname + Environment.NewLine + formfullname + Environment.NewLine + formdesc + Environment.NewLine;
        }
    }
}
