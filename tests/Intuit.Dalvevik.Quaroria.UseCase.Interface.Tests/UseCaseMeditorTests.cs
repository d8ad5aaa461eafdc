/*
 * Exercises the two static mediators. CommandMediator routes a named command to one handler and
 * returns its answer, either directly or through a callback. EventMediator delivers a named event
 * to each subscribed handler. Both tests unsubscribe what they subscribe because the mediators are
 * shared across the process.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Quaroria.UseCase;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.UseCase.Interface.Tests
{
    public class UseCaseMeditorTests
    {
        [Fact]
        public void ACommandReachesItsSubscriberAndItsAnswerComesBack()
        {
            object seenSender = null;
            // The handler doubles the zoom level, so the answer shows it came from this handler:
            // 60 gives 120.0.
            CommandHandler handler = (sender, args) =>
            {
                seenSender = sender;
                return ((ZoomLevelChangeEventArgs)args).ZoomLevel * 2;
            };
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.SaveTaxReturn, handler);
            try
            {
                object answer = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, this, new ZoomLevelChangeEventArgs(60));
                // ZoomLevel is a double, so the boxed answer must be compared with 120.0, not 120.
                Assert.Equal(120.0, answer);
                Assert.Same(this, seenSender);
                // A command with no subscriber answers null instead of throwing.
                Assert.Null(UseCaseMeditor.CommandMediator.Publish("no such command", this, EventArgs.Empty));

                var done = new ManualResetEventSlim();
                object asyncAnswer = null;
                // AsyncPublish does not return the answer; the callback receives it and signals
                // the wait, which gives up after five seconds.
                UseCaseMeditor.CommandMediator.AsyncPublish(UseCaseCommands.SaveTaxReturn, this, new ZoomLevelChangeEventArgs(5), a => { asyncAnswer = a; done.Set(); });
                Assert.True(done.Wait(5000));
                Assert.Equal(10.0, asyncAnswer);
            }
            finally
            {
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.SaveTaxReturn, handler);
            }

            // After Unsubscribe the command has no handler and answers null.
            Assert.Null(UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, this, new ZoomLevelChangeEventArgs(60)));
        }

        [Fact]
        public void EventsReachEverySubscriberOnceUntilUnsubscribed()
        {
            Assert.Same(UseCaseMeditor.EventMediator, UseCaseMeditor.EventMediator);
            var calls = new List<string>();
            EventHandler first = (s, e) => calls.Add("first");
            EventHandler second = (s, e) => calls.Add("second");
            const string key = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Test";
            UseCaseMeditor.EventMediator.Subscribe(key, first);
            // Subscribing the same handler twice still gives one delivery per publish.
            UseCaseMeditor.EventMediator.Subscribe(key, first);
            UseCaseMeditor.EventMediator.Subscribe(key, second);

            UseCaseMeditor.EventMediator.Publish(key, this, EventArgs.Empty);
            // Handlers run in reverse order of subscription.
            Assert.Equal(new[] { "second", "first" }, calls);

            UseCaseMeditor.EventMediator.Unsubscribe(key, second);
            calls.Clear();
            UseCaseMeditor.EventMediator.Publish(key, this, EventArgs.Empty);
            Assert.Equal(new[] { "first" }, calls);

            var done = new ManualResetEventSlim();
            // A handler added after the unsubscribe still receives events published
            // asynchronously.
            UseCaseMeditor.EventMediator.Subscribe(key, (s, e) => done.Set());
            UseCaseMeditor.EventMediator.AsyncPublish(key, this, EventArgs.Empty);
            Assert.True(done.Wait(5000));
        }
    }
}
