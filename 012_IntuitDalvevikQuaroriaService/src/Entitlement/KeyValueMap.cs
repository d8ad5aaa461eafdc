/*
 * Holds one key mapping: a key, its value, and a target key. The target key's value is filled in
 * separately.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class KeyValueMap
	{
		public KeyValueMap(string userKey, string userKeyValue, string userTargetKey)
		{
			Key = userKey;
			KeyValue = userKeyValue;
			TargetKey = userTargetKey;
		}
		public string Key
		{
			get { return myKey; }
			set { myKey = value; }
		}
		public string KeyValue
		{
			get { return myKeyValue; }
			set { myKeyValue = value; }
		}
		public string TargetKey
		{
			get { return myTargetKey; }
			set { myTargetKey = value; }
		}
		/// <summary>
		/// Not set by the constructor, so it stays null until assigned.
		/// </summary>
		public string TargetKeyValue
		{
			get { return myTargetKeyValue; }
			set { myTargetKeyValue = value; }
		}
		private string myKey;
		private string myKeyValue;
		private string myTargetKey;
		private string myTargetKeyValue;
	}
}
