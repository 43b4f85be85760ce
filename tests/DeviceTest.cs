using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Xunit;

// The controller is a singleton with one worker thread: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ePenGateway.Tests
{
    /// <summary>
    /// Base of the tests: writes the stand-in's device file, opens the device, and collects the
    /// events that the worker thread raises, in the order it raises them. Every test ends with
    /// _ConnectDispose, failed or not.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        protected readonly ePenController pen = ePenController.GetInstance();
        private readonly BlockingCollection<string> events = new BlockingCollection<string>();

        protected void Seen(string evt)
        {
            events.Add(evt);
        }

        protected string Next()
        {
            string evt;
            Assert.True(events.TryTake(out evt, 5000), "no event within 5 s");
            return evt;
        }

        /// <summary>
        /// One device of the given type, 100 x 200, sending the given reports (hex bytes: cmd_id,
        /// reserved, payload).
        /// </summary>
        protected void Open(eDeviceType type, params string[] reports)
        {
            File.WriteAllLines("ePenDevice.txt", reports.Select(r => "report " + r)
                .Prepend("device Test 1234 5678 " + (int)type + " 100 200"));
            pen._ConnectInitialize(type, IntPtr.Zero);
            Assert.Equal(0, pen._ConnectOpen());
        }

        public void Dispose()
        {
            ePenController.GetInstance()._ConnectDispose();
        }
    }
}
