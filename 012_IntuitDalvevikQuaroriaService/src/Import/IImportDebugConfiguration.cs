/*
 * Debug switches for import: OFX responses, writing responses to file, document availability
 * checks and RSS requests. Callers can set all of them except TemporaryFilesFolder and
 * UseNewFIImport, which are read-only.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public interface IImportDebugConfiguration
    {
        bool IsSpecifyOfxFileAsResponse { get; set; }
        bool IsWriteResponseToFile { get; set; }
        bool IsFIIInfoUpdateEnabled { get; set; }
        string TemporaryFilesFolder { get; }
        bool UseNewFIImport { get; }
        bool IsForceAddUnavialableDocument { get; set; }
        bool IsForceAllDocumentsToBeUnavailable { get; set; }
        bool IsPayrollProvideAddedToFIList { get; set; }
        bool IsSkipDocAvailCheck { get; set; }
        bool DisableRSSFIRequest { get; set; }
        bool EnableRSSReviewRecommendationFIRequest { get; set; }
        bool GenerateInvalidRSSSession { get; set; }
    }
}
