/*
 * Pairs an edit kind with a descriptor string and an optional maximum length, where -1 means there
 * is no limit.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Editing
{
	public class EditingDescriptor
	{
		public EditingDescriptor(Type type, string descriptor)
		{
			EditType = type;
			Descriptor = descriptor;
			MaxLength = -1;
		}

		public Type EditType { get; private set; }
		public string Descriptor { get; private set; }
		public int MaxLength { get; set; }

		public bool HasMaxLength { get { return MaxLength != -1; } }

		/// <summary>
		/// Inside this class the name Type refers to this enum, not System.Type.
		/// </summary>
		public enum Type
		{
			None,
			SimpleText,
			Numeric,
			SimpleMask,
			Date,
			CreditCard,
		}
	}
}
