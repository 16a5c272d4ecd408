/*
 * Hands out one shared ISystemPublishSubscribe: the first GetService call creates a
 * SystemPublishSubscribe and caches it in a static field, and later calls return that same
 * instance.
 */
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;

namespace EventFramework.IxvaTro
{
    public class PublishSubscribeManager
    {
        static ISystemPublishSubscribe target = null;
        public static ISystemPublishSubscribe GetService()
        {
            if (target != null)
                return target;

            target = new SystemPublishSubscribe();
            return target;
        }
    }
}
