/*
 * Category names that messageNative switches on to pick a handler; matching is exact and
 * case-sensitive, and any other category goes to defaultHandler.
 */
namespace Intuit.AppShell.Native
{
    class CategoryConstants
    {
        internal const string analytics = "analytics";
        internal const string logging = "logging";
        internal const string webShellEvent = "webShellEvent";
        internal const string widgetEvent = "widgetEvent";
        internal const string navigation = "navigation";
        internal const string actions = "actions";
        internal const string data = "data";
        internal const string ui = "ui";
        internal const string help = "help";
    }
}
