using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Intuit.Dalvevik.Quaroria.Service.Outline;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "intuit:tax:bookmarks")]
    public class InterviewBookmarkElement
    {
        private string topicIdField;

        private string formSetIdField;

        private InterviewContextType contextField;

        private int interviewTypeField;

        private bool interviewTypeFieldSpecified;

        /// <summary>
        /// Interview Topic Id
        /// </summary>
        public string TopicId
        {
            get
            {
                return this.topicIdField;
            }
            set
            {
                this.topicIdField = value;
            }
        }

        /// <summary>
        /// Formset design id (for example 94T for tax year 2010 or 94F for tax year 2011)
        /// </summary>
        public string FormSetId
        {
            get
            {
                return this.formSetIdField;
            }
            set
            {
                this.formSetIdField = value;
            }
        }

        /// <summary>
        /// Context information for bookmark
        /// </summary>
        public InterviewContextType Context
        {
            get
            {
                return this.contextField;
            }
            set
            {
                this.contextField = value;
            }
        }

        /// <summary>
        /// Optional type of interview: Generic, Initial or SystematicReview
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int InterviewType
        {
            get
            {
                return this.interviewTypeField;
            }
            set
            {
                this.interviewTypeField = value;
            }
        }

        /// <summary>
        /// Was Interview Type clearly specified in Url or it is just default value?
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterviewTypeSpecified
        {
            get
            {
                return this.interviewTypeFieldSpecified;
            }
            set
            {
                this.interviewTypeFieldSpecified = value;
            }
        }

        /// <summary>
        /// Is this an Estimated Federal Interview bookmark?
        /// </summary>
        [XmlIgnore()]
        public bool IsEFInterview { get; set; }

        // Convenience method to check for a context in the bookmark
        public bool HasContext
        {
            get
            {
                return Context != null;
            }
        }

        /// <summary>
        /// This function generates a hash code for the bookmark element
        /// </summary>
        /// <returns>Computed bookmark hash code</returns>
        public override int GetHashCode()
        {
            return BookmarkHelper.GetHashFromString(string.IsNullOrEmpty(TopicId) ? "unknown" : TopicId);
        }

        /// <summary>
        /// This method compares two bookmarks with one another.
        /// </summary>
        /// <param name="obj">bookmark to compare to</param>
        /// <returns>True if members are equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (GetType() != obj.GetType())
                return false;

            return CompareMembers((InterviewBookmarkElement)obj);
        }

        /// <summary>
        /// This function compares all members in the bookmark element
        /// </summary>
        /// <param name="right">bookmark element to compare</param>
        /// <returns>True if members are equal</returns>
        private bool CompareMembers(InterviewBookmarkElement right)
        {
            bool equal = true;

            if (!string.Equals(TopicId, right.TopicId))
                return false;

            if (InterviewType != right.InterviewType)
                return false;

            if (!string.Equals(FormSetId, right.FormSetId))
                return false;

            if (HasContext != right.HasContext)
                return false;
            else if (HasContext && !Context.Equals(right.Context))
                return false;

            return equal;
        }

        /// <summary>
        /// This function indicates if this bookmark has a template context. Template contexts contain
        /// a form identifier and sometimes field identifiers. A template context is an absolute reference to a
        /// form or a particular field tied to a template.
        /// </summary>
        public bool HasTemplateContext
        {
            get
            {
                bool templateContextInfo = false;

                if (HasContext && !string.IsNullOrEmpty(FormSetId) && Context.Form != null && !string.IsNullOrEmpty(Context.Form.Identifier))
                    templateContextInfo = true;

                return templateContextInfo;
            }
        }

        /// <summary>
        /// This function returns the appropriate url entry for a given bookmark with template context to aid in building the URL.
        /// </summary>
        public string TemplateContextUrlEntry
        {
            get
            {
                string result = null;

                if (HasContext)
                {
                    result = FormSetId + ":" + Context.Form.Identifier;

                    if (Context.Field != null)
                        result += "." + Context.Field.Identifier;
                }

                return result;
            }
        }

        /// <summary>
        /// This function indicates if this bookmark has a copy context. Copy contexts relate to a template context
        /// but specify a copy instance. A copy context is a reference to a specific copy of a form or a particular
        /// field tied to a template.
        /// </summary>
        public bool HasCopyContext
        {
            get
            {
                bool copyContextInfo = false;

                if (HasContext && Context.Form != null)
                    if (Context.Form.IsMultiCopy ||
                        (Context.Field != null && Context.Field.IsMultiCopy))
                        if (!string.IsNullOrEmpty(FormSetId) && !string.IsNullOrEmpty(Context.Form.Identifier))
                            copyContextInfo = true;

                return copyContextInfo;
            }
        }

        /// <summary>
        /// This function returns the appropriate url entry for a given bookmark with copy context to aid in building the URL.
        /// </summary>
        public string CopyContextUrlEntry
        {
            get
            {
                StringBuilder s = new StringBuilder();
                if (HasContext)
                {
                    s.Append(FormSetId);
                    s.Append(':');
                    s.Append(Context.Form.Identifier);

                    if (Context.Form.CopySpecified)
                    {
                        s.Append('[');
                        s.Append(Context.Form.Copy);
                        s.Append(']');
                    }

                    if (Context.Field != null)
                    {
                        s.Append('.');
                        s.Append(Context.Field.Identifier);
                        if (Context.Field.CopySpecified)
                        {
                            s.Append('[');
                            s.Append(Context.Field.Copy);
                            s.Append(']');
                        }
                    }

                    return s.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// This property indicates if this bookmark has an absolute context. Absolute contexts relate to a copy context
        /// but specify a global copy instance specifier rather than a form name. A global copy instance is a reference
        /// to a form or a particular field tied to a template, independent of the form it belongs to.
        /// </summary>
        public bool HasAbsoluteContext
        {
            get
            {
                bool absoluteContextInfo = false;

                if (Context != null)
                    absoluteContextInfo = !string.IsNullOrEmpty(FormSetId) && Context.FileCopySpecified;


                return absoluteContextInfo;
            }
        }

        /// <summary>
        /// This function returns the appropriate url entry for a given bookmark with absolute context to aid in building the URL.
        /// </summary>
        public string AbsoluteContextUrlEntry
        {
            get
            {
                StringBuilder s = new StringBuilder();
                if (Context != null)
                {
                    s.Append(FormSetId);
                    s.Append(':');
                    s.Append(Context.FileCopy);

                    if (Context.Field != null)
                    {
                        s.Append('.');
                        s.Append(Context.Field.Identifier);
                        if (Context.Field.CopySpecified)
                        {
                            s.Append('[');
                            s.Append(Context.Field.Copy);
                            s.Append(']');
                        }
                    }

                    return s.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Indicates if need to perform conversion from string to value for properery InterviewType. This is need to
        /// support both scenarios: when string values are used for url encoding and when interviewType is just set
        /// as part of object.
        /// </summary>
        [XmlIgnore()]
        public bool IsInterviewTypeMappingNeeded { get; set; }

        /// <summary>
        /// Property for parsed absolute interview topic identifier.
        /// </summary>
        public string AbsoluteInterviewTopicUrlEntry
        {
            get { return myAbsoluteInterviewTopicUrlEntry; }
            set
            {
                // avoid extra parsings
                if (!string.IsNullOrEmpty(value) && myAbsoluteInterviewTopicUrlEntry != value)
                {
                    myAbsoluteInterviewTopicUrlEntry = value;
                    string[] fields = value.Split(':');
                    if (fields.Length == 3)
                    {
                        FormSetId = fields[0].ToUpper();
                        TopicId = fields[2].ToUpper();
                        try
                        {
                            InterviewType = (int) (InterviewTypes) Enum.Parse(typeof (InterviewTypes), fields[1], true);
                            InterviewTypeSpecified = true;
                            IsInterviewTypeMappingNeeded = true;
                        }
                        catch (ArgumentException)
                        {
                            IsInterviewTypeMappingNeeded = false;
                            InterviewTypeSpecified = false;
                            InterviewType = 0;
                        }
                    }
                }
            }
        }

        private string myAbsoluteInterviewTopicUrlEntry;
    }
}
