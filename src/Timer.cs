/*
 * Keeps named, nestable stopwatch timings in static shared state, read from the Windows
 * high-resolution performance counter through kernel32 calls. Begin looks up or creates the Timer
 * for a title, links it to the currently open one and starts it. End stops the innermost open
 * timer and returns to the one it interrupted, so calls must pair like brackets. Reusing a title
 * restarts the same object, so only its latest interval is reported.
 */
using System;
using System.Collections.Generic;

using System.IO;

using System.Runtime.InteropServices;


namespace Keysight.SA.FastPower
{
    class Timer
    {
        // Named timers that measure how long portions of the executed code are. The begin and end positions of the measurments are set using:
        //Timer.Begin("Expression to exectute");
        //    <code here>
        //Timer.End(); // No input is needed.

        private static Dictionary<string, Timer> TimerDict = new Dictionary<string, Timer>();

        /// <summary>
        /// Top of the open-timer chain; each timer's outerTimer points to the one open when it
        /// began. An End with no open Begin finds this null and throws.
        /// </summary>
        private static Timer MostRecentTimer;
        private Timer outerTimer;
        private long begin = 0;
        private long end = 0;

        [DllImport("kernel32.dll")]
        internal static extern int QueryPerformanceCounter(out long lpPerformanceCount);
        [DllImport("kernel32.dll")]
        internal static extern int QueryPerformanceFrequency(out long lpPerformanceCount);

        public void Start()
        {
            Timer.QueryPerformanceCounter(out begin);
        }

        public void Stop()
        {
            Timer.QueryPerformanceCounter(out end);
        }

        public static long QueryPerformanceCounter()
        {
            long end = 0;

            Timer.QueryPerformanceCounter(out end);

            return end;
        }

        public double ElapsedTime_ms
        {
            get
            {
                // Read this after End, since before Stop the end field still holds 0 or the
                // previous run's value.
                return (double)GetSecondsElapsed(begin, end) * 1000;
            }
        }

        public static Timer Begin(string title)
        {
            Timer returnTimer;

            if (TimerDict.ContainsKey(title))
            {
                returnTimer = TimerDict[title];
            }
            else
            {
                returnTimer = new Timer();
                TimerDict.Add(title, returnTimer);
            }

            returnTimer.outerTimer = MostRecentTimer;
            MostRecentTimer = returnTimer;
            returnTimer.Start();

            return returnTimer;
        }

        public static void End()
        {
            MostRecentTimer.Stop();
            MostRecentTimer = MostRecentTimer.outerTimer;
        }

        public static void OutputTimers()
        {
            OutputTimers(Console.Out);
        }

        public static void OutputTimers(TextWriter writer)
        {
            writer.WriteLine("===== Timers ======");

            foreach (string s in TimerDict.Keys)
            {
                Timer timer = TimerDict[s];
                writer.WriteLine("{0:0000.0} ms: {1}", timer.ElapsedTime_ms, s);
            }
        }

        public static void ClearTimers()
        {
            TimerDict.Clear();
        }

        public static decimal GetSecondsElapsed(long start, long stop)
        {
            long frequency;
            Timer.QueryPerformanceFrequency(out frequency);
            // Ticks divided by ticks per second: 3,000,000 ticks at 10,000,000 per second is 0.3
            // s, rounded to 6 decimals, which ElapsedTime_ms turns into 300 ms.
            decimal seconds = Convert.ToDecimal(stop - start) / Convert.ToDecimal(frequency);
            return Math.Round(seconds, 6);
        }
    }
}
