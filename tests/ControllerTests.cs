/*
 * Controller tests that need no report traffic: opening a gateway and disposing it, listing
 * devices from the device file, passing commands and settings through, and forwarding output
 * points to the point delegate. Each test inherits DeviceTest, whose Dispose closes the connection
 * afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ePenGateway.Tests
{
    public class ControllerTests : DeviceTest
    {
        [Fact]
        public void Connect_opens_the_device_and_dispose_closes_it()
        {
            Open(eDeviceType.Gateway);
            Assert.True(pen._IsConnected());
            // Width and height come from the last two fields of the device line that Open writes,
            // 100 and 200.
            Assert.Equal(100, pen.getWidth());
            Assert.Equal(200, pen.getHeight());
            // A worker that is not a background thread keeps the process alive when the
            // application exits without _ConnectDispose.
            Thread worker = (Thread)typeof(ePenController).GetField("m_handleDataThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pen);
            Assert.True(worker.IsBackground);

            pen._ConnectDispose();
            Assert.False(pen._IsConnected());
            // Disposing drops the singleton, so GetInstance afterwards builds a new controller.
            Assert.NotSame(pen, ePenController.GetInstance());
        }

        [Fact]
        public void Find_devices_lists_each_plugged_in_device()
        {
            // After the keyword come name, VID and PID in hex, type number, width and height; the
            // second line yields Pen, 0x0a1b, 0x7806 and TelmeVex_P1.
            File.WriteAllLines("ePenDevice.txt", new[] { "device Dongle 1234 5001 10 100 200", "device Pen 0a1b 7806 4 300 400" });
            ushort pid = 0;
            ushort vid = 0;
            string name = null;
            eDeviceType type = eDeviceType.Unknow;

            Assert.Equal(2, pen._GetDeviceCount());
            Assert.True(pen._GetAvailableDevice(1, ref pid, ref vid, ref name, ref type));
            Assert.Equal("Pen", name);
            Assert.Equal(0x0a1b, vid);
            Assert.Equal(0x7806, pid);
            Assert.Equal(eDeviceType.TelmeVex_P1, type);
            // Index 2 is past the two listed devices, so the lookup returns false.
            Assert.False(pen._GetAvailableDevice(2, ref pid, ref vid, ref name, ref type));
        }

        [Fact]
        public void Commands_and_settings_reach_the_native_library()
        {
            // Passes as long as no call throws; nothing is asserted.
            Open(eDeviceType.Gateway);
            pen._Send(cmdId.GetConfig);
            pen._SetConfig(1, 2, 3);
            pen._Update("mcu.bin", "ble.bin", IntPtr.Zero);
            pen.connectSlaveDevice(4);
            pen.setSlaveDeviceName("Pen1");
            pen.setIsHorizontal(true);
            pen.rotate(90);
            pen.setPenWidthF(1.5f);
            pen.setPressStatus(true);
            pen.setPage(2);
            pen.setPointDelay(0.5f);
            pen.setPointDamping(0.25f);
            pen.setKey("key");
            pen.setClassSSID("class", 5);
            pen.setClassPwd("secret", 6);
            pen.setStudentID("42", 2);
        }

        [Fact]
        public void Output_point_data_reaches_the_point_delegate()
        {
            ePenController.returnPointData points = (index, status, x, y, press) => Seen($"{index} {status} {x} {y} {press}");
            pen.initDeletgate(ref points);
            pen.outputPointData(2, 17, 100, 200, 300);
            // The delegate receives the five arguments unchanged and in order.
            Assert.Equal("2 17 100 200 300", Next());
        }
    }
}
