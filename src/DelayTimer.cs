/*
 * Runs callbacks after a delay given in seconds. A 250 ms Windows Forms timer checks a table of
 * due times, so callbacks run on the thread that first used this class, through its message loop.
 */
namespace QualaRix
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public static class DelayTimer
    {
        static DelayTimer()
        {
            delayedDelegates = new Dictionary<MethodInvoker, DateTime>();
            runDelegates = new Timer
            {
                Interval = 250
            };
            runDelegates.Tick += RunDelegates;
            runDelegates.Enabled = true;
        }

        public static void Add(MethodInvoker method, int delay)
        {
            // Example: Add(m, 2) at time t makes m due at t + 2 s, and it runs on the first tick
            // after that, at most about 250 ms late. Adding a delegate equal to one still pending
            // throws, because the delegate is the dictionary key.
            delayedDelegates.Add(method, DateTime.Now + TimeSpan.FromSeconds(delay));
        }

        private static void RunDelegates(object sender, EventArgs e)
        {
            var list = new List<MethodInvoker>();
            // The loop walks a copy of the keys, so a callback may call Add; due callbacks are
            // removed after the loop.
            foreach (var invoker in new List<MethodInvoker>(delayedDelegates.Keys))
            {
                if (DateTime.Now < delayedDelegates[invoker])
                {
                    continue;
                }
                invoker();
                list.Add(invoker);
            }

            foreach (var invoker in list)
            {
                delayedDelegates.Remove(invoker);
            }
        }

        private static Timer runDelegates;
        /// <summary>
        /// Maps each pending callback to the time it becomes due.
        /// </summary>
        private static readonly Dictionary<MethodInvoker, DateTime> delayedDelegates;
    }
}
