/*
 * Feeds hex reports through gateway, dongle, P1 and T7E_TS devices and checks which events the
 * worker raises, in what order and with what values. Multi-byte values are little-endian: e8 03 is
 * 1000, d0 07 is 2000, 2c 01 is 300. The reserved byte gives an index or count for some commands
 * and is disregarded by others.
 */
using System;
using System.Text;
using Xunit;

namespace ePenGateway.Tests
{
    /// <summary>
    /// Reports are hex: cmd_id, reserved, then the payload. Where a report must raise nothing,
    /// the report after it raises the next expected event.
    /// </summary>
    public class GatewayReportTests : DeviceTest
    {
        [Fact]
        public void Gateway_version_gives_version_numbers_and_lowercase_mac()
        {
            pen.gatewatVersionEvt += (version, custom, cls, device, mac) => Seen($"{version} {custom} {cls} {device} {mac}");
            Open(eDeviceType.Gateway, "12 00 01 02 03 04 05 06 07 0a ff 00 11 22 33");
            Assert.Equal("4.3.2.1 5 6 7 0aff00112233", Next());
        }

        [Fact]
        public void Online_status_raises_only_for_slots_that_changed()
        {
            pen.onlineStatusEvt += (index, online) => Seen($"{index} {online}");
            // Slots 0 and 2 turn non-zero; the repeat raises nothing; the third report clears only
            // slot 0.
            Open(eDeviceType.Gateway, "13 00 01 00 02", "13 00 01 00 02", "13 00 00 00 02");
            Assert.Equal("0 True", Next());
            Assert.Equal("2 True", Next());
            Assert.Equal("0 False", Next());
        }

        [Fact]
        public void Set_device_number_reports_numbers_only_on_success()
        {
            pen.setDeviceNetNumEvt += (ok, custom, cls, device) => Seen($"{ok} {custom} {cls} {device}");
            // Status byte 00 means success and passes the three numbers; 01 gives False with all
            // numbers zero.
            Open(eDeviceType.Gateway, "0a 00 00 05 06 07", "0a 00 01 05 06 07");
            Assert.Equal("True 5 6 7", Next());
            Assert.Equal("False 0 0 0", Next());
        }

        [Fact]
        public void Node_status_then_its_offline_note_count()
        {
            pen.nodeStatusEvt += status => Seen(status.ToString());
            pen.getOfflineNoteDataEvt += count => Seen("notes " + count);
            // The single report raises the status first and then note count 3, taken from its last
            // byte.
            Open(eDeviceType.Gateway, "01 00 04 50 03");
            Assert.Equal("DEVICE_ACTIVE", Next());
            Assert.Equal("notes 3", Next());
        }

        [Fact]
        public void Sub_device_mac_and_show_page_take_the_index_from_reserved_and_storage_gives_free_then_total()
        {
            pen.subDeviceMacEvt += (index, mac) => Seen($"{index} {mac}");
            pen.showPageEvt += (index, page, note) => Seen($"page {index} {page} {note}");
            pen.retSearchStorageEvt += (free, total) => Seen($"storage {free} {total}");
            // MAC report: index 2 from reserved, six bytes as uppercase hex, trailing 99 dropped.
            // Page report: index 4 from reserved, page 2, note 3. The storage payload holds 16
            // then 4, yet the event gives free 4 before total 16.
            Open(eDeviceType.Gateway, "2b 02 00 1a 2b 3c 4d 5e 99", "1b 04 02 03", "48 00 10 00 04 00");
            Assert.Equal("2 001A2B3C4D5E", Next());
            Assert.Equal("page 4 2 3", Next());
            Assert.Equal("storage 4 16", Next());
        }

        [Fact]
        public void Points_reach_the_delegate_and_optimized_points_the_event()
        {
            ePenController.returnPointData points = (index, status, x, y, press) => Seen($"{index} {status} {x} {y} {press}");
            pen.initDeletgate(ref points);
            pen.returnOptimizePointDataEvt += (status, x, y, width) => Seen($"{status} {x} {y} {width}");
            // Report 06 takes index 3 from reserved and keeps pressure 300; report 18 reports
            // index 0, pressure 1 for status 17 and 0 for 16; report 23 ends in 00 00 00 40, the
            // little-endian single 2.0.
            Open(eDeviceType.Gateway, "06 03 11 e8 03 d0 07 2c 01", "18 05 11 e8 03 d0 07 2c 01",
                "18 05 10 e8 03 d0 07 2c 01", "23 00 11 e8 03 d0 07 00 00 00 40");
            Assert.Equal("3 17 1000 2000 300", Next());
            Assert.Equal("0 17 1000 2000 1", Next());
            Assert.Equal("0 16 1000 2000 0", Next());
            Assert.Equal("17 1000 2000 2", Next());
        }

        [Fact]
        public void Votes_give_their_results()
        {
            pen.exitVoteEvt += payload => Seen($"exit {payload.Length} {payload[0]} {payload[1]}");
            pen.multiVoteResultEvt += result => Seen($"multi {result.deviceIndex} {string.Join(",", result.res)}");
            pen.voteAnswerResultEvt += (index, answer) => Seen($"answer {index} {answer}");
            // Exit vote passes a 60-byte array starting 03 01; multi vote gives index 2 and six
            // results; answer gives index 7, answer 8.
            Open(eDeviceType.Gateway, "03 00 03 01", "04 00 02 01 02 03 04 05 06", "22 00 07 08");
            Assert.Equal("exit 60 3 1", Next());
            Assert.Equal("multi 2 1,2,3,4,5,6", Next());
            Assert.Equal("answer 7 8", Next());
        }

        [Fact]
        public void Exit_vote_raises_the_vote_pattern_without_an_exit_vote_subscriber()
        {
            pen.exitVotePatternEvt += value => Seen(value);
            // With exitVoteEvt unsubscribed, the first payload byte is raised as the string 3.
            Open(eDeviceType.Gateway, "03 00 03 01");
            Assert.Equal("3", Next());
        }

        [Fact]
        public void Offline_note_sync_gives_count_header_points_and_end()
        {
            pen.startSyncNoteDataEvt += (byte count, ref note_header_info header) => Seen($"begin {count} {header.note_len:x} "
                + $"{header.note_time.note_time_year} {header.note_time.note_time_month} {header.note_time.note_time_day} "
                + $"{header.note_time.note_time_hour} {header.note_time.note_time_min}");
            pen.syncNoteDataEvt += (status, x, y, press) => Seen($"sync {status} {x} {y} {press}");
            pen.endSyncNoteDataEvt += () => Seen("end");
            // Count 2 comes from reserved; after eight zero bytes, 78 56 34 12 is note_len
            // 0x12345678 and 1a 0c 0e 09 1e are year 26, month 12, day 14, hour 9, minute 30.
            Open(eDeviceType.Gateway, "1f 02 00 00 00 00 00 00 00 00 78 56 34 12 1a 0c 0e 09 1e",
                "20 00 11 e8 03 d0 07 2c 01", "21 00");
            Assert.Equal("begin 2 12345678 26 12 14 9 30", Next());
            Assert.Equal("sync 17 1000 2000 300", Next());
            Assert.Equal("end", Next());
        }
    }

    public class DongleReportTests : DeviceTest
    {
        [Fact]
        public void Dongle_status_depends_on_the_mode_then_version()
        {
            pen.dongleStatusEvt += status => Seen(status.ToString());
            pen.dongleVersionEvt += v => Seen($"version {v.version} {v.version2} {v.version3} {v.version4}");
            // 01 gives BLE_CONNECTED, 02 DONGLE_DFU, 05 no status; version bytes 01 02 03 04 fill
            // version through version4.
            Open(eDeviceType.Dongle, "37 00 03 01", "37 00 03 02", "37 00 03 05", "38 00 01 02 03 04");
            Assert.Equal("BLE_CONNECTED", Next());
            Assert.Equal("DONGLE_DFU", Next());
            Assert.Equal("version 1 2 3 4", Next());
        }

        [Fact]
        public void Scan_result_and_slave_version_read_from_the_third_byte()
        {
            pen.dongleScanResultEvt += slave => Seen($"{slave.rssi} {BitConverter.ToString(slave.addr)} "
                + Encoding.ASCII.GetString(slave.device_name).TrimEnd('\0'));
            pen.slaveVersionEvt += v => Seen($"slave {v.version} {v.version2} {v.version3} {v.version4}");
            // rssi is 0xc5 = 197, the address is bytes 11 to 66 and the name follows; the slave
            // version uses the last four payload bytes.
            Open(eDeviceType.Dongle, "39 00 01 c5 00 11 22 33 44 55 66 50 65 6e 31", "3d 00 09 09 01 02 03 04");
            Assert.Equal("197 11-22-33-44-55-66 Pen1", Next());
            Assert.Equal("slave 1 2 3 4", Next());
        }

        [Fact]
        public void Pen_packets_press_only_when_writing_and_show_page_has_index_0()
        {
            pen.dongleDataPacketEvt += p => Seen($"{p.nStatus} {p.nX} {p.nY} {p.nPress}");
            pen.showPageEvt += (index, page, note) => Seen($"page {index} {page} {note}");
            // Pressure becomes 1 for status 17 and 0 for 32; on a dongle the page report has index
            // 0, not the reserved 04.
            Open(eDeviceType.Dongle, "18 00 11 e8 03 d0 07 2c 01", "18 00 20 e8 03 d0 07 2c 01", "1b 04 02 03");
            Assert.Equal("17 1000 2000 1", Next());
            Assert.Equal("32 1000 2000 0", Next());
            Assert.Equal("page 0 2 3", Next());
        }
    }

    public class P1ReportTests : DeviceTest
    {
        [Fact]
        public void Device_change_and_points_go_to_P1_event_or_delegate_with_index_0()
        {
            ePenController.returnPointData points = (index, status, x, y, press) => Seen($"{index} {status} {x} {y} {press}");
            pen.initDeletgate(ref points);
            pen.deviceChangeEvt += (plugged, pid) => Seen($"{plugged} {pid:x}");
            pen.returnP1PointDataEvt += (status, x, y, press) => Seen($"P1 {status} {x} {y} {press}");
            // Reserved 00 means plugged, 01 unplugged; 0f 60 is PID 0x600f. On P1 the point keeps
            // raw pressure 300 and goes to the P1 event.
            Open(eDeviceType.TelmeVex_P1, "14 00 0f 60", "14 01 0f 60", "18 00 11 e8 03 d0 07 2c 01");
            Assert.Equal("True 600f", Next());
            Assert.Equal("False 600f", Next());
            Assert.Equal("P1 17 1000 2000 300", Next());

            pen._CloseConnect();
            // On T7E_TS the same point report goes to the delegate with index 0 despite reserved
            // 07.
            Open(eDeviceType.T7E_TS, "18 07 11 e8 03 d0 07 2c 01");
            Assert.Equal("0 17 1000 2000 300", Next());
        }

        [Fact]
        public void Optimized_points_go_to_P1_optimize_event_or_optimize_event()
        {
            // With trail optimizing on, report 18 raises optimized points; its last four bytes
            // give width 2.
            pen.setTrailsIsOptimize(true);
            pen.returnP1OptimizePointDataEvt += (status, x, y, width) => Seen($"P1 {status} {x} {y} {width}");
            pen.returnOptimizePointDataEvt += (status, x, y, width) => Seen($"{status} {x} {y} {width}");
            Open(eDeviceType.TelmeVex_P1, "18 00 11 e8 03 d0 07 00 00 00 40");
            Assert.Equal("P1 17 1000 2000 2", Next());

            pen._CloseConnect();
            // On T7E_TS the same report goes to returnOptimizePointDataEvt rather than the P1
            // event.
            Open(eDeviceType.T7E_TS, "18 00 11 e8 03 d0 07 00 00 00 40");
            Assert.Equal("17 1000 2000 2", Next());
        }
    }

    public class ByteToStructTests
    {
        [Fact]
        public void Needs_the_whole_struct_and_reads_from_the_start()
        {
            // Three bytes are shorter than storage_info, so the result is null; five bytes read
            // total 1 and free 2 from the first four, ignoring the fifth.
            Assert.Null(ePenController.ByteToStruct(new byte[3], typeof(storage_info)));
            storage_info info = (storage_info)ePenController.ByteToStruct(new byte[] { 1, 0, 2, 0, 9 }, typeof(storage_info));
            Assert.Equal(1, info.total);
            Assert.Equal(2, info.free);
        }
    }
}
