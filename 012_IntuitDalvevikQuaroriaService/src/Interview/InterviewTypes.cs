using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    // Interview data types named by this part's interfaces and not held in it.

    /// <summary>A place in the return that the outline, navigation and bookmark services point at.</summary>
    public class BookmarkElement
    {
    }

    /// <summary>The form or field (and copy) an interview bookmark refers to.</summary>
    public class InterviewContextType
    {
        public ContextItem Form { get; set; }

        public ContextItem Field { get; set; }

        public int FileCopy { get; set; }

        public bool FileCopySpecified { get; set; }

        public override bool Equals(object obj)
        {
            InterviewContextType other = obj as InterviewContextType;
            return other != null && Equals(Form, other.Form) && Equals(Field, other.Field)
                && FileCopySpecified == other.FileCopySpecified && (!FileCopySpecified || FileCopy == other.FileCopy);
        }

        public override int GetHashCode()
        {
            return (Form == null ? 0 : Form.GetHashCode()) ^ (Field == null ? 0 : Field.GetHashCode());
        }
    }

    /// <summary>A form or field identifier, with the copy when there are several.</summary>
    public class ContextItem
    {
        public string Identifier { get; set; }

        public int Copy { get; set; }

        public bool CopySpecified { get; set; }

        public bool IsMultiCopy { get; set; }

        public override bool Equals(object obj)
        {
            ContextItem other = obj as ContextItem;
            return other != null && Identifier == other.Identifier && IsMultiCopy == other.IsMultiCopy
                && CopySpecified == other.CopySpecified && (!CopySpecified || Copy == other.Copy);
        }

        public override int GetHashCode()
        {
            return Identifier == null ? 0 : Identifier.GetHashCode();
        }
    }

    public class BizCodeItem
    {
    }

    public class NavigationChangeEventArgs : EventArgs
    {
    }
}
