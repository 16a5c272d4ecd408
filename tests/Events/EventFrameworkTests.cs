/*
 * Exercises the publish and subscribe service from PublishSubscribeManager: delivery to an exact
 * subject, delivery to a wildcard subject, no delivery after unsubscribing, and buffered events
 * sent by EventManager. Each test registers handlers that append to a local list. At the end it
 * removes them with the same SystemEvent object it subscribed with.
 */
using System.Collections.Generic;
using EventFramework.EventsUtil;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using Xunit;

namespace Studio.Tests.Events
{
    public class EventFrameworkTests
    {
        private readonly ISystemPublishSubscribe bus = PublishSubscribeManager.GetService();

        [Fact]
        public void ExactSubscriberReceivesThePublishedEventWithItsArguments()
        {
            List<SystemEvent> received = new List<SystemEvent>();
            SystemEvent subscription = new SystemEvent("Tests.Exact.Subject");
            bus.Subscribe(subscription, received.Add);

            SystemEvent published = new SystemEvent("Tests.Exact.Subject");
            published.AddArgument("Mapping", "Orders");
            // The test expects Publish to return how many subscribers it reached, here the one
            // exact subscription.
            Assert.Equal(1, bus.Publish(published));

            Assert.Single(received);
            Assert.Equal("Orders", received[0].GetArgument("Mapping"));
            bus.UnSubscribe(subscription);
        }

        [Fact]
        public void WildcardSubscriberReceivesEventsBelowItsSubject()
        {
            List<SystemEvent> received = new List<SystemEvent>();
            // A subject ending in .* takes Project.Mapping.Added but not Database.Connected, so
            // exactly one event arrives.
            SystemEvent subscription = new SystemEvent("Project.*");
            bus.Subscribe(subscription, received.Add);

            bus.Publish(new SystemEvent("Project.Mapping.Added"));
            bus.Publish(new SystemEvent("Database.Connected"));

            Assert.Single(received);
            bus.UnSubscribe(subscription);
        }

        [Fact]
        public void NothingIsDeliveredAfterUnSubscribe()
        {
            List<SystemEvent> received = new List<SystemEvent>();
            SystemEvent subscription = new SystemEvent("Tests.Unsubscribed");
            bus.Subscribe(subscription, received.Add);
            // Unsubscribing right away leaves no subscriber, so Publish is expected to report
            // zero.
            bus.UnSubscribe(subscription);

            Assert.Equal(0, bus.Publish(new SystemEvent("Tests.Unsubscribed")));
            Assert.Empty(received);
        }

        [Fact]
        public void EventManagerPublishesItsBufferedInfoAndErrorEvents()
        {
            List<SystemEvent> received = new List<SystemEvent>();
            SystemEvent info = new SystemEvent("Tests.Buffered.Info");
            SystemEvent error = new SystemEvent("Tests.Buffered.Error");
            bus.Subscribe(info, received.Add);
            bus.Subscribe(error, received.Add);

            EventManager manager = new EventManager();
            manager.AddInfoEvent(new SystemEvent("Tests.Buffered.Info"));
            manager.AddErrorEvent(new SystemEvent("Tests.Buffered.Error"));
            // Adding events to the manager only buffers them; both the info and the error event
            // reach subscribers when PublishEvents runs.
            Assert.Empty(received);
            manager.PublishEvents();

            Assert.Equal(2, received.Count);
            bus.UnSubscribe(info);
            bus.UnSubscribe(error);
        }
    }
}
