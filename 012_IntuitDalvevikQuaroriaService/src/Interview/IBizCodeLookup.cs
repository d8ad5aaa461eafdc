/*
 * Searches business codes by free-text terms and returns the matching items.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public interface IBizCodeLookup
    {
        List<BizCodeItem> Search(String searchTerms);
    }
}
