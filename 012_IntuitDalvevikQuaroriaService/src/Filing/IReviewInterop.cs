using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public interface IReviewInterop
    {
        /// <summary>
        /// fullReview chooses between a full review and a partial review.
        /// </summary>
        int CountFederalErrors(bool fullReview);
        List<string> StatesWithErrors(bool fullReview);
        int CountAllStateErrors(bool fullReview);
        /// <summary>
        /// Returns a list of states to run in review
        /// </summary>
        List<string> StatesToRun();
        /// <summary>
        /// Checks for errors at the given map and entry point.
        /// </summary>
        bool ReturnHasErrors(string mapId, string entrypointId);
    }
}
