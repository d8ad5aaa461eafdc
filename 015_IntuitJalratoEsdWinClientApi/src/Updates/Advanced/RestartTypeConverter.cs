using System;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents Restart Type specific convertion for internal/external representations.</summary>
	internal static class RestartTypeConverter
	{
		/// <summary>Converts from <see cref="RestartTypeInternal"/> to corresponding <see cref="RestartType"/>.</summary>
		/// <param name="restartTypeInternal"><see cref="RestartTypeInternal"/> representing restart type.</param>
		/// <returns>Corresponding <see cref="RestartType"/> representing restart type.</returns>
		public static RestartType FromRestartTypeInternal(this RestartTypeInternal restartTypeInternal)
		{
			// Values are matched by name, ignoring case, not by number; an internal name with no
			// RestartType member makes Enum.Parse throw, and an undefined internal value gives a
			// null name and throws too.
			return (RestartType)Enum.Parse(typeof(RestartType), Enum.GetName(typeof(RestartTypeInternal), restartTypeInternal), true);
		}
	}
}
