/*
 * Keeps one shared static list of worker threads, so starting a new thread first aborts and waits
 * for every tracked live thread, then clears the list before adding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace M3_Uditor
{
    public class ThreadManager
    {
        public static List<Thread> Threads = new List<Thread>();

        internal static void Start(Thread t)
        {
            StopAll();
            Threads.Add(t);
            t.Start();
        }
        internal static void Stop(Thread t)
        {
            t.Abort();
            Threads.Remove(t);
        }
        internal static void StopAll()
        {
            Parallel.ForEach(Threads, t =>
            {
                // Errors from aborting or joining are swallowed so that one thread cannot stop the
                // rest from being aborted.
                try
                {
                    if (t.IsAlive)
                    {
                        t.Abort();
                        t.Join();
                    }
                }
                catch (Exception) { }
            });
            Threads.Clear();
        }
    }
}
