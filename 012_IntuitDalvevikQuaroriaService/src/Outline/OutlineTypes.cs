/*
 * Declares outline, topic, history and EasyStep navigation types as empty classes that carry no
 * data. The five event-argument classes derive from EventArgs, so they can be used with
 * EventHandler<TEventArgs>.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    // Outline and EasyStep types named by this part's interfaces and not held in it.

    public class OutlineItem
    {
    }

    public class OutlineItemConfiguration
    {
    }

    public class TopicListEntry
    {
    }

    public class SearchItem
    {
    }

    public class AttachmentsInfoElement
    {
    }

    public class HistoryItem
    {
    }

    public class EZStepLocation
    {
    }

    public class EasyStepCompleteLocation
    {
    }

    public class EntryPoint
    {
    }

    public class EntryPointMap
    {
    }

    public class GenericStepResult
    {
    }

    /// <summary>
    /// Like the other EventArgs types here, it passes no data to handlers beyond the sender.
    /// </summary>
    public class BuildTopicsEventArgs : EventArgs
    {
    }

    public class EntryPointEventArgs : EventArgs
    {
    }

    public class EZStepNavigationEventArgs : EventArgs
    {
    }

    public class ExplicitNavigationEventArgs : EventArgs
    {
    }

    public class InterviewNavigationEventArgs : EventArgs
    {
    }
}
