/*
 * Times real sleeps between the static Timer.Begin and Timer.End calls; the 5000 ms upper bound
 * allows for slow machines.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace Keysight.SA.FastPower
{
    public class TimerTests
    {
        [Fact]
        public void NamedTimerMeasuresTheWorkBetweenBeginAndEnd()
        {
            Timer timer = Timer.Begin("Sleep 50 ms");
            Thread.Sleep(50);
            Timer.End();

            Assert.InRange(timer.ElapsedTime_ms, 50, 5000);
            var writer = new StringWriter();
            Timer.OutputTimers(writer);
            Assert.Contains(" ms: Sleep 50 ms", writer.ToString());
        }

        [Fact]
        public void NestedEndsStopTheInnerTimerThenTheOuter()
        {
            Timer outer = Timer.Begin("Outer");
            Timer inner = Timer.Begin("Inner");
            Thread.Sleep(10);
            Timer.End();
            Thread.Sleep(10);
            Timer.End();

            // End takes no timer, so the first End stops the inner one; the outer timer also spans
            // the second sleep, so it cannot be shorter.
            Assert.InRange(outer.ElapsedTime_ms, inner.ElapsedTime_ms, 5000);
        }
    }
}
