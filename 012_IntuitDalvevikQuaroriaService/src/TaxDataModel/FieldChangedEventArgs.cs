using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to pass information regarding Field changes.
	/// </summary>
	public class FieldChangedEventArgs : EventArgs
	{
        /// <summary>
        /// Constructor - defines a FieldChangedEventArgs
        /// </summary>
        /// <param name="formAddress"></param>
        /// <param name="fieldIndex"></param>
        /// <param name="elementIndex"></param>
        /// <param name="formId"></param>
        /// <param name="fieldId"></param>
        public FieldChangedEventArgs(string formAddress, int fieldIndex, int elementIndex, string formId = null, string fieldId = null)
		{
			FormAddress = formAddress;
			// The indexes are stored as given, with no range check.
			FieldIndex = fieldIndex;
			ElementIndex = elementIndex;
			// FormId and FieldId are optional and default to null. Handlers must expect null when
			// callers pass only the address and indexes.
			FormId = formId;
			FieldId = fieldId;
		}
		/// <summary>
		/// Form Address.
		/// </summary>
		public string FormAddress {get; set; }
		/// <summary>
		/// Field Index.
		/// </summary>
		public int FieldIndex { get; set; }
		/// <summary>
		/// Element Index.
		/// </summary>
		public int ElementIndex { get; set; }
		/// <summary>
		/// Form ID
		/// </summary>
		public string FormId { get; set; }
		/// <summary>
		/// Field ID
		/// </summary>
		public string FieldId { get; set; }
	}
}
