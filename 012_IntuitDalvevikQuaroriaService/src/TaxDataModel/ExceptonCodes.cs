/*
 * Tax data error codes with None first, so a default value means no error.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public enum ExceptonCodes
    {
        None,
        NoFormFiles,
        InvalidGroupTemplateId,
        InvalidGroupCopyAddress,
        InvalidContainerTemplateId,
        InvalidContainerCopyAddress,
        InvalidTaxReturnProjectId,
        GroupCopyDoesNotExist,
        ReadOnly,
        Full,
        InvalidFormat,
        FileLoadException,
        TaxContainerSaveError,
        TaxContainerLoadError,
        FormSetNotFound,
        TemporaryFileSavedIsNull,
        /// <summary>
        /// Unknown is last, so inserting codes before it changes its numeric value.
        /// </summary>
        Unknown
    }
}
