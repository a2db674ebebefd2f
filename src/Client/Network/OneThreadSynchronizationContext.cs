using System.Collections.Concurrent;
using System.Threading;

namespace DorraTec.Network
{
    /// <summary>
    /// Work posted from any thread waits here until the main thread runs it in Update.
    /// </summary>
    public class OneThreadSynchronizationContext : SynchronizationContext
    {
        public static OneThreadSynchronizationContext Instance { get; } = new OneThreadSynchronizationContext();

        private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Enqueue((callback, state));
        }

        public void Update()
        {
            while (queue.TryDequeue(out var work))
            {
                work.Item1(work.Item2);
            }
        }
    }
}
