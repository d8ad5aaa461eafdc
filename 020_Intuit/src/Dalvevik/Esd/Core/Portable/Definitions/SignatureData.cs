/*
 * Plain serializable container for one signature record: an algorithm name, an integer key id, a
 * signature value and a hash, all stored as given. Nothing is validated, and a new instance has
 * null strings and KeyId 0.
 */
using System;

namespace Intuit.Jalrato.Esd.Core.Portable.Definitions
{
    [Serializable()]
    public class SignatureData
    {
        private string mAlgorithm;
        private int mKeyId;
        private string mValue;
        private string mHash;

        public SignatureData()
        {
        }

        public string Algorithm
        {
            get { return mAlgorithm; }
            set { mAlgorithm = value; }
        }

        public int KeyId
        {
            get { return mKeyId; }
            set { mKeyId = value; }
        }

        public string Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public string Hash
        {
            get { return mHash; }
            set { mHash = value; }
        }
    }
}
