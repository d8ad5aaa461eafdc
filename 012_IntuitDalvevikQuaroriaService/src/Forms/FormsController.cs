namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Chooses which set of forms the FillForm test runs on.
    /// </summary>
    public enum FormsTest
    {
        federal,    // Run FillForm test on federal forms.
        state,      // Run FillForm test on state forms.
        both        // Run FillForm test on both federal and state forms.
    };

    /// <summary>
    /// Each member names a date kind, either actual or planned, for e-file or print.
    /// </summary>
    public enum AvailabilityDate
    {
        EFile,
        Print,
        PlannedEFile,
        PlannedPrint
    };
}
