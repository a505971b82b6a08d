/*
 * Checks that a DelayTimer callback can queue another one with zero delay and that both run, in
 * order. The loop pumps Windows messages for up to three seconds so the timers can fire.
 */
namespace QualaRix.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class DelayTimerTests
    {
        [Test]
        public void ADueCallbackMayAddAnother()
        {
            var ran = new List<string>();
            DelayTimer.Add(() =>
            {
                ran.Add("first");
                DelayTimer.Add(() => ran.Add("second"), 0);
            }, 0);
            var until = DateTime.Now.AddSeconds(3);
            while (ran.Count < 2 && DateTime.Now < until)
            {
                Application.DoEvents();
            }
            CollectionAssert.AreEqual(new[] {"first", "second"}, ran);
        }
    }
}
