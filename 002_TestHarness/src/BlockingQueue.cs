/*
 * Wraps a Queue<T> as a first-in first-out store whose deQ returns default(T) rather than waiting
 * or throwing when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TestHarness
{
    public class BlockingQueue<T>
    {
        private Queue<T> blockingQ;

        public BlockingQueue()
        {
            Console.Write("\nCreating blocking queue in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
            blockingQ = new Queue<T>();
        }

        public void enQ(T msg)
        {
            blockingQ.Enqueue(msg);
        }

        public T deQ()
        {
            // Any() guards Dequeue, which would throw on an empty queue; for strings the result is
            // null.
            return blockingQ.Any() ? blockingQ.Dequeue() : default(T);
        }
    }
}
