/*
 * Receives messages routed by messageNative, one handler per category. Five handlers take the
 * typed SandBoxResponse and five take the raw converted message. Only dataEventHandler returns a
 * string, which messageNative passes back.
 */
using Intuit.AppShell.Native.ResponseModel;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.WindowsAppShell
{
    public interface INativeInteractionDelegate
    {
        void analyticsEventHandler(SandBoxResponse response);

        void displayShellEventHandler(Dictionary<string,object> message);

        void logEventHandler(SandBoxResponse response);

        void webShellEventHandler(SandBoxResponse response);

        void widgetEventHandler(Dictionary<string, object> message);

        void showHelpTopicEventHandler(Dictionary<string, object> message);

        void doActionEventHandler(SandBoxResponse response);

        string dataEventHandler(SandBoxResponse response);

        void navigationEventHandler(Dictionary<string, Object> message);

        /// <summary>
        /// Called for any category messageNative doesn't match, including a missing or null
        /// category.
        /// </summary>
        void defaultHandler(Dictionary<string, Object> message);
    }
}
