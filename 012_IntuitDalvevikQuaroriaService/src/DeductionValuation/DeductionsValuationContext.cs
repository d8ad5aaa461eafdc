/*
 * Value type wrapping one context string, with equality defined by that string, so two contexts
 * with the same text compare equal under Equals, == and !=.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.DeductionValuation
{
    public struct DeductionsValuationContext
    {
        private string myContext;

        public string Context
        {
            get { return myContext; }
            set { myContext = value; }
        }

        /// <summary>
        /// Only a boxed value of exactly this struct type can be equal. Two null contexts are
        /// equal, null never equals non-null, and otherwise the strings are compared with ordinal
        /// string equality.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            if (!obj.GetType().Equals(typeof(DeductionsValuationContext))) return false;

            if (myContext == null && ((DeductionsValuationContext)obj).myContext == null)
                return true;

            if (myContext == null || !myContext.Equals(((DeductionsValuationContext)obj).myContext))
                return false;

            return true;
        }

        /// <summary>
        /// Null maps to 0, which agrees with Equals treating all null contexts as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return myContext == null ? 0 : myContext.GetHashCode();
        }

        public static bool operator ==(DeductionsValuationContext obj1, DeductionsValuationContext obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(DeductionsValuationContext obj1, DeductionsValuationContext obj2)
        {
            return !obj1.Equals(obj2);
        }
    }
}
