// Stand-in for the one-argument IEventAggregator.Publish of Caliburn.Micro's WPF half, which Core 5 lacks:
// it hands the message to Core's PublishOnCurrentThreadAsync, so handlers run on the caller's thread.
using System.Threading.Tasks;

namespace Caliburn.Micro
{
    public static class EventAggregatorPublishExtensions
    {
        public static Task Publish(this IEventAggregator eventAggregator, object message)
            => eventAggregator.PublishOnCurrentThreadAsync(message);
    }
}
