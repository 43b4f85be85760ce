/*
 * Console demo that attaches printing handlers to the singleton controller's dongle events, lists
 * each device the controller reports, opens the connection, asks the dongle for its version, waits
 * a second and then disposes the connection whether or not opening succeeded.
 */
using System;
using System.Text;
using System.Threading;
using ePenGateway;

namespace Example
{
    class Program
    {
        static void Main()
        {
            ePenController pen = ePenController.GetInstance();
            pen.dongleStatusEvt += status => Console.WriteLine("dongle status: {0}", status);
            // Fields print highest first, so a version reported as bytes 01 02 03 04 shows as
            // 4.3.2.1.
            pen.dongleVersionEvt += v => Console.WriteLine("dongle version: {0}.{1}.{2}.{3}", v.version4, v.version3, v.version2, v.version);
            // The name buffer is fixed-size, so trailing NUL padding is trimmed.
            pen.dongleScanResultEvt += slave => Console.WriteLine("scan result: {0} rssi {1}", Encoding.ASCII.GetString(slave.device_name).TrimEnd('\0'), slave.rssi);
            pen.dongleDataPacketEvt += point => Console.WriteLine("pen point: status {0} ({1}, {2}) press {3}", point.nStatus, point.nX, point.nY, point.nPress);

            pen._ConnectInitialize(eDeviceType.Dongle, IntPtr.Zero);
            for (int i = 0; i < pen._GetDeviceCount(); i++)
            {
                ushort pid = 0;
                ushort vid = 0;
                string name = null;
                eDeviceType type = eDeviceType.Unknow;
                pen._GetAvailableDevice(i, ref pid, ref vid, ref name, ref type);
                Console.WriteLine("device {0}: {1} VID {2:X4} PID {3:X4} {4}", i, name, vid, pid, type);
            }

            if (pen._ConnectOpen() == 0)
            {
                Console.WriteLine("size: {0} x {1}", pen.getWidth(), pen.getHeight());
                pen._Send(cmdId.DongleVersion);
                // Replies arrive as events from the worker thread; without this pause
                // _ConnectDispose could run before the version event is raised.
                Thread.Sleep(1000);
            }
            else
            {
                Console.WriteLine("no dongle found");
            }
            pen._ConnectDispose();
        }
    }
}
