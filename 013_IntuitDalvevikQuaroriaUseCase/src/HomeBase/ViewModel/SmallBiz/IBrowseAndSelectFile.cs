/*
 * Declares a user file-selection contract and an enum of kinds of tax return form.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
	public interface BrowseAndSelectFile
	{
		string GetUserSelectedFile( string startWith = "" );
    }

    public enum ReturnType 
    {
        /// <summary>
        /// Being first, this member is the enum's default (zero) value.
        /// </summary>
        NO_SELECTION,
        FORM_1065LLC,
        FORM_1065PT,
        FORM_1120S, 
        FORM_1120,
        FORM_1041,
        FORM_SCHEDULE_C
    }
}
