namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    /// <summary>
    /// The names of the properties of the small business screens' metrics events.
    /// </summary>
    internal static class MetricsConstants
    {
        public const string ScreenName = "ScreenName";
        public const string NumOfTxfrFilesFound = "NumOfTxfrFilesFound";
    }
}
