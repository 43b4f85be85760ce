/*
 * Declares the enums and fixed-layout structs used to move gateway, pen, dongle and USB device
 * data between managed code and unmanaged memory. The structs carry `StructLayout(Sequential, Pack
 * = 1)`, so the marshaler lays out fields in declaration order with no padding, and inline arrays
 * have a fixed byte length set by `MarshalAs(ByValArray)`. The enums give names to product IDs,
 * command codes, statuses, errors and key events. No methods are declared, so no call order or
 * shared state is involved; correctness depends on field order, field width and enum values
 * matching the unmanaged side exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace ePenGateway
{
    /// <summary>
    /// Product ID values are listed explicitly and are not contiguous, with gaps such as 0x6004 to
    /// 0x6006. Each one fits in 16 bits, the largest being 0x7806, so a ushort such as
    /// `DEVICECHANGE.uPid` can be cast to this enum. Values with no member cast without error but
    /// match no name.
    /// </summary>
    public enum DEIVE_PID
    {
        GATEWAY_PID = 0x6001,   // 网关主控ID
        T8A_PID = 0x6002,       // 书立未通过考核
        T9A_PID = 0x6003,       // T9A样机产品型号ID
        W5E_PID = 0x6007,       // w5e 拍摄笔
        X8_PID = 0x600D,        // function: blue|wifi(D54(A)) Test: 23
        T7PL_PID = 0x600E,      // T7PL双拍摄
        T7E_TS_PID = 0x600F,    // T7E透射
        T9_J0_PID = 0x6012,     // T9-J0
        J0_A4_P_PID = 0x6013,   // 睿书A4竖
        T9E_PID = 0x6014,       // 睿书T9E
        J0_T9_PID = 0x6015,     // J0-T9
        W7_PID = 0x6019,        // 睿书W7
        T8B_PID = 0x601E,       // 新T8B
        T9B_YD_PID = 0x601F,    // T9B_YD
        T7B_HF_PID = 0x6020,    // 新T7B_HF
        X8E_A5_PID = 0x6021,    // X8E(JD5)
        T9W_PID = 0x6022,       // T9W
        T8C_PID = 0x6023,       // 新T8C
        T7E_PID = 0x6025,       // 新T7E
        T7E_HFHH_PID = 0x6026,  // T7E_HFHH
        P1_CX_M3_PID = 0x6028,  // P1_CX_M3(新SDK)
        T9W_TY_PID = 0x602A,    // 睿书T9W_TY
        S1_DE_PID = 0x602C,     // S1_DE(ECN144)
        J7E_PID = 0x602D,       // J7E
        J7B_HF_PID = 0x602E,    // J7B_HF
        J7B_ZY_PID = 0x602F,    // J7B_ZY
        T8S_PID = 0x6030,       // T8S
        J7B_PID = 0x6031,       // J7B
        T9W_QX_PID = 0x6032,    // T9W_QX
        K7_HW_PID = 0x6033,     // K7_HW
        K8_ZM_PID = 0x6034,     // K8_zm
        K7_C5_PID = 0x6035,     // K7_C5
        T9W_YJ_PID = 0x6037,    // T9W_YJ
        T7PL_CL_PID = 0x6038,   // T7PLCL
        T9W_WX_PID = 0x6039,    // T9W_WX
        T8B_DH2_PID = 0x603A,   // 互动黑板2 
        T9W_B_KZ_PID = 0x603B,  // 睿书T9W_B_KZ
        C5_PID = 0x603C,        // C5
        T9B_PID = 0x603D,       // T9B 
        T9B_ZXB_PID = 0x603E,   // T9B_ZXB
        T8B_D2_PID = 0x603F,    // T8B_D2
        T9W_A_TY_PID = 0x6040,  // T9W_A_TY
	    T9W_A_XF_PID = 0x6041,  // T9W_A_XF
	    W9_XF_PID = 0x6042,     // W9_XF
        T9W_TAL_PID = 0x6046,   // 新T9W
        X9_PID = 0x6047,        // X9
        X9_TAL_PID = 0x6049,    // X9班班通
        T9W_H_PID = 0x604A,     // T9W_H
        T10_PID = 0x604B,        // T10,
        T7PL_XDF_PID = 0x604C,    //T7PL_XDF
        K8_HF_PID = 0x604D,   //K8 HF
        K8_PID = 0x604E,   //K8 
        J7B_XY_PID = 0x604F,   //J7B-EDU-XY
        T9C_PID = 0x6050,   //T9C
        T9C_FB_PID = 0x6051,//T9C_FB
        T9W_H_TAL_PID = 0x6052, //T9W H_TAL
        /// <summary>
        /// These last two members fall outside the 0x60xx range used by every other member, so a
        /// range check on 0x6001 to 0x6052 alone would miss them.
        /// </summary>
        DONGLE_PID = 0x5001,    // Toss
        P1_PID = 0x7806 ,    // 深圳多款(P1)
    }

    /// <summary>
    /// The layout is 264 bytes: 260 for the name at offsets 0 to 259, then the enum, marshaled as
    /// its 4-byte int underlying type, at offset 260.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEVICE_INFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] szDevName;
        public eDeviceType type;
    }

    /// <summary>
    /// Packing is 1, which puts the three Int16 fields at odd offsets 1, 3 and 5 for a 7-byte
    /// struct. Default packing would pad nStatus to 2 bytes and give 8, which would shift every
    /// coordinate. The coordinates are signed, ranging from -32768 to 32767.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PEN_INFO
    {
        public byte nStatus;
        public Int16 nX;
        public Int16 nY;
        public Int16 nPress;
    }

    /// <summary>
    /// The 13-byte layout has offsets 0, 1, 3, 5 and 9; default alignment would grow it to 16.
    /// Unlike `PEN_INFO`, the coordinates are unsigned (0 to 65535), and two 4-byte floats replace
    /// the pressure field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PEN_INFOF
    {
        public byte nStatus;
        public ushort nX;
        public ushort nY;
        public float fPenWidth;
        public float fPenSpeed;
    }

    /// <summary>
    /// The struct is 3 bytes, with uPid at offset 1. `uPid` is wide enough to hold any `DEIVE_PID`
    /// value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEVICECHANGE
    {
        public byte bStatus;
        public ushort uPid;
    }

    /// <summary>
    /// Every value is explicit and runs from 0 to 81 with no gaps, so reordering members does not
    /// change any code. A new member needs its own explicit number to avoid colliding with an
    /// existing one.
    /// </summary>
    public enum ROBOT_NEBULA_TYPE
    {
        ROBOT_GATEWAY_STATUS = 0,       // 获取网关状态
        ROBOT_NODE_STATUS = 1,          // 获取终端状态
        ROBOT_ENTER_VOTE = 2,           // 开启投票
        ROBOT_EXIT_VOTE = 3,            // 关闭投票
        ROBOT_EXIT_VOTE_MULIT = 4,      // 关闭投票-多字段
        ROBOT_ENTER_BIG_DATA = 5,       // 准备大数据传输
        ROBOT_MASS_DATA = 6,            // 开始大数据传输
        ROBOT_EXIT_BIG_DATA = 7,        // 关闭大数据传输
        ROBOT_GATEWAY_ERROR = 8,        // 获取网关版本/状态
        ROBOT_NODE_MODE = 9,            // 设置终端模式
        ROBOT_SET_DEVICE_NUM = 10,      // 设置设备logicID
        ROBOT_ENTER_DFU = 11,           // 进入DFU
        ROBOT_FIRMWARE_LEN = 12,        // 固件长度准备
        ROBOT_FIRMWARE_DATA = 13,       // 固件数据传输
        ROBOT_FIRMWARE_CHECK_SUM = 14,  // 固件校验
        ROBOT_RAW_RESULT = 15,          // 终端原始数据
        ROBOT_GATEWAY_REBOOT = 16,      // 网关复位
        ROBOT_EXIT_DFU = 17,            // 退出DFU
        ROBOT_GATEWAY_VERSION = 18,     // 获取网关版本
        ROBOT_ONLINE_STATUS = 19,       // 设备在线状态
        ROBOT_DEVICE_CHANGE = 20,       // 设备连接状态改变
        ROBOT_DEVICE_CHANGED = 21,      // 传出设备连接改变
        ROBOT_NODE_INFO = 22,           // 获取终端的版本
        ROBOT_NODE_ERROR = 23,          // 终端状态报错
        ROBOT_ORIGINAL_PACKET = 24,     // 数据原始封包数据
        ROBOT_SET_RTC = 25,             // 设置RTC信息
        ROBOT_KEY_PRESS = 26,           // 功能键按压消息传输
        ROBOT_SHOW_PAGE = 27,           // 显示答题页面
        ROBOT_ENTER_SYNC = 28,          // 进入进度同步
        ROBOT_EXIT_SYNC = 29,           // 退出进度同步
        ROBOT_GET_SYNC_HEAD = 30,       // 查询进度同步的team数量
        ROBOT_SYNC_TRANS_BEGIN = 31,    // 进度同步传输开始
        ROBOT_SYNC_PACKET = 32,         // 进度同步数据封包
        ROBOT_SYNC_TRANS_END = 33,      // 进度同步数据封包传输完成
        ROBOT_VOTE_ANSWER = 34,         // 设备间数据转发
        ROBOT_OPTIMIZE_PACKET = 35,     // 优化数据
        ROBOT_SET_PASSWORD = 36,	      // 终端设置绑定密码
        ROBOT_SET_CLASS_SSID = 37,      // 设置上课模式SSID信息
        ROBOT_SET_CLASS_PWD = 38,	      // 设置上课模式ssid密码
        ROBOT_SET_STUDENT_ID = 39,      //设置学号
        ROBOT_SET_SECRET = 40,          // 获取sn，用于生成密钥
        ROBOT_UPDATE_SEARCH = 41,       // 升级搜索固件
        ROBOT_UPDATE_WIFI = 42,         // 升级raw2d wifi
        ROBOT_MASS_MAC = 43,            // 广播mac用于停止广播
        ROBOT_LOG_OUTPUT = 44,          // 打印日志
        ROBOT_SWITCH_MODE = 45,         // 切换模式
        ROBOT_SET_BMP = 46,            // 设置背景图片
        ROBOT_DATA_PACKET = 47,         // 数据传输封包
        ROBOT_ENTER_EMR_DFU = 48,       // 进入急救DFU
        ROBOT_FIRMWARE_EMR_LEN = 49,    // 急救固件长度准备
        ROBOT_FIRMWARE_EMR_DATA = 50,   // 急救固件数据传输
        ROBOT_FIRMWARE_EMR_CHECK_SUM = 51,  // 急救固件校验
        ROBOT_RAW_EMR_RESULT = 52,      // 急救终端原始数据
        ROBOT_GATEWAY_EMR_SWITCH = 53,  // 急救模式切换到数据模式
        ROBOT_EXIT_EMR_DFU = 54,        // 退出急救DFU
        ROBOT_DONGLE_STATUS = 55,       // 获取Dongle模块的状态
        ROBOT_DONGLE_VERSION = 56,      // 获取Dongle模块的版本
        ROBOT_DONGLE_SCAN_RES = 57,     // 扫描-搜索的报告事件
        ROBOT_SET_NAME = 58,            // 设置名称
        ROBOT_SLAVE_ERROR = 59,         // 获取Dongle模块的固件异常
        ROBOT_SLAVE_STATUS = 60,        // 获取Dongle模块的MCU状态
        ROBOT_SLAVE_VERSION = 61,       // 获取DongleMCU版本
        ROBOT_MODULE_VERSION = 62,      // 获取模块的版本信息
        ROBOT_ENTER_ADJUST_MODE = 63,   // 进入模组校准模式
        ROBOT_MODULE_ADJUST_RESULT = 64,    // 模组校准结果
        ROBOT_GET_X8_MAC = 65,          // 获取X8的MAC
        ROBOT_DONGLE_BIND = 66,         // Dongle绑定终端
        ROBOT_GET_DEVICE_ID = 67,       // 获取设备ID
        ROBOT_VIRTUAL_KEY_PRESS = 68,   // 虚拟按键按压消息
        ROBOT_ENTER_SYNC_RES = 69,      // 进入进度同步结果
        ROBOT_SEARCH_MODE = 70,         // 搜索固件裸笔模式
        TELMEVEX_TYPE = 71,            // 获取裸笔类型
        ROBOT_SEARCH_STORAGE = 72,      // 搜索固件裸笔存储信息
        ROBOT_SET_MAC = 73,             // 设置MAC地址
        ROBOT_BUTTON_ACTIVE = 74,       // 设置按键激活笔
        ROBOT_GET_PROPERTY = 75,        // 获取芯片信息
        ROBOT_SET_FEATURE = 76,         // 设置指定功能
        ROBOT_SET_ADJUST_VALUE = 77,    // 设置校准值
        ROBOT_GET_ADJUST_VALUE = 78,    // 获取校准值
        ROBOT_SHOW_OID_PAGE = 79,       // 显示OID页面
        ROBOT_SET_MQTT_IP = 80,         // 设置MQTT IP
        ROBOT_GET_FREQ = 81,            // 获取当前频率
    }

    /// <summary>
    /// The struct is 4 bytes, one per version component in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ST_VERSION
    {
        public byte version;
        public byte version2;
        public byte version3;
        public byte version4;
    }

    /// <summary>
    /// The struct is 15 bytes: 4 for version, 3 single bytes, 6 for the MAC at offsets 7 to 12,
    /// then hardware_num at 13 to 14.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ST_DEVICE_INFO
    {
        public ST_VERSION version;
        public byte custom_num;
        public byte class_num;
        public byte device_num;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] mac;
        /// <summary>
        /// With no access modifier this field is private. It still takes its 2 bytes in the
        /// marshaled layout but cannot be read from outside the struct.
        /// </summary>
        UInt16 hardware_num; // 上传的硬件号格式为：D0 D1 D2 D3，低位到高位（小端）
    }

    /// <summary>
    /// Only the first two values are explicit; NODE_USB takes 2 by increment.
    /// </summary>
    internal enum eNodeMode
    {
        NODE_BLE = 0,
        NODE_2_4G = 1,
        NODE_USB,
    }

    public enum eDeviceMode
    {
        DEVICE_MOUSE = 0,
        DEVICE_HAND = 1,
    }

    public enum eAdujstResult
    {
        ADJUST_SUCCESSED = 0,
        ADJUST_FAILED = 1,
        ADJUST_TIMEOUT = 2,
    }

    /// <summary>
    /// With no modifier a namespace-level enum is internal, so it is not visible outside the
    /// assembly.
    /// </summary>
    enum eDeviceStatus
    {
        DEVICE_IN = 0,
        DEVICE_OUT = 1,
    }

    /// <summary>
    /// Values run 0 to 7 by increment from OFFLINE, so inserting a member mid-list renumbers every
    /// member after it.
    /// </summary>
    public enum GATEWAY_STATUS
    {
        NEBULA_STATUS_OFFLINE = 0,
        NEBULA_STATUS_STANDBY,
        NEBULA_STATUS_VOTE,
        NEBULA_STATUS_MASSDATA,
        NEBULA_STATUS_CONFIG,
        NEBULA_STATUS_DFU,
        NEBULA_STATUS_MULTI_VOTE,  // 多字段投票
        NEBULA_STATUS_VOTE_ANSWER, //组间数据转发模式
    }

    /// <summary>
    /// ERROR_NONE is 0 and the rest count up to ERROR_NO_NOTE = 7. Any nonzero value is therefore
    /// some error.
    /// </summary>
    public enum NEBULA_ERROR
    {
        ERROR_NONE = 0,
        ERROR_FLOW_NUM,
        ERROR_FW_LEN,
        ERROR_FW_CHECKSUM,
        ERROR_STATUS,
        ERROR_VERSION,
        ERROR_NAME_CONTENT,
        ERROR_NO_NOTE,
    }

    /// <summary>
    /// Values run 0 to 11 by implicit increment, and all of them fit in a byte such as
    /// `node_status.device_status`.
    /// </summary>
    public enum NODE_STATUS
    {
        DEVICE_POWER_OFF = 0,     // 关机状态
        DEVICE_STANDBY,           // 待机状态
        DEVICE_INIT_BTN,          // 开机按键模式
        DEVICE_OFFLINE,           // 待机连线
        DEVICE_ACTIVE,            // 激活状态
        DEVICE_LOW_POWER_ACTIVE,  // 低功耗模式
        DEVICE_OTA_MODE,          // ota模式
        DEVICE_OTA_WAIT_SWITCH,   // OTA等待切换
        DEVICE_TRYING_POWER_OFF,  // 尝试关机
        DEVICE_FINISHED_PRODUCT_TEST, // 自检完毕
        DEVICE_SYNC_MODE,         // 进度同步模式
        DEVICE_DFU_MODE,          // 急救模式
    }

    /// <summary>
    /// The struct is 3 bytes, one field per byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct node_status
    {
        public byte device_status;
        public byte battery_level;
        public byte note_num;
    };

    /// <summary>
    /// The values form a bit pattern: bit 4 (16) or bit 5 (32) selects the pair, and bit 0
    /// separates suspend from write. For example, PEN_WRITE = 16 | 1 = 17 and PEN_SIDE_WRITE = 32 |
    /// 1 = 33. All values fit in a byte.
    /// </summary>
    public enum ePenStatus
    {
        PEN_LEAVE = 0,
        PEN_SUSPEND = 16,
        PEN_WRITE = 17,
        PEN_SIDE_SUSPEND = 32,
        PEN_SIDE_WRITE = 33,
    }

    /// <summary>
    /// Numbering starts at 1, giving M2 = 1, M3K = 2 and M3 = 3, so 0 is not a named pen type.
    /// </summary>
    public enum ePenType
    {
        M2 = 1,
        M3K,
        M3,
    }

    /// <summary>
    /// Value 6 has no member, so a 6 received here will not map to a name.
    /// </summary>
    public enum eSlaveError
    {
        ERROR_SLAVE_NONE = 0,
        ERROR_OTA_FLOW_NUM = 1,
        ERROR_OTA_LEN = 2,
        ERROR_OTA_CHECKSUM = 3,
        ERROR_OTA_STATUS = 4,
        ERROR_OTA_VERSION = 5,
        ERROR_SYNC_STATUS = 7,
    }

    /// <summary>
    /// The struct is 5 bytes with one byte per field. A byte year holds only 0 to 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct rtc_info
    {
        public byte note_time_year;   // YY
        public byte note_time_month;  // MM
        public byte note_time_day;    // DD
        public byte note_time_hour;   // HH
        public byte note_time_min;   // MM
    }

    /// <summary>
    /// The packed struct is 17 bytes: identifier at 0 to 1, four single bytes at 2 to 5, start
    /// sector at 6 to 7, length at 8 to 11, and the nested 5-byte time at 12 to 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct note_header_info
    {
        public UInt16 note_identifier;
        public byte page_id;
        public byte note_id;
        public byte flash_erase_flag;
        public byte note_head_start;
        public ushort note_start_sector;
        public UInt32 note_len;
        public rtc_info note_time;
    };

    /// <summary>
    /// The struct is 62 bytes: a 2-byte header, then a fixed 60-byte payload starting at offset 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ROBOT_REPORT
    {
        public byte cmd_id;
        public byte reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
        public byte[] payload;
    }

    /// <summary>
    /// The struct is 4 bytes; the last three fields match the byte order of the same fields in
    /// `ST_DEVICE_INFO`.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ROBOT_STATUS
    {
        public byte device_states;
        public byte custom_num;
        public byte class_num;
        public byte device_num;
    }

    /// <summary>
    /// This struct has no `StructLayout` attribute, so C#'s default sequential layout with default
    /// packing applies. The two 260-byte arrays end on even offsets, so the ushorts land at 520 and
    /// 522 with no padding, for a total of 524 bytes.
    /// </summary>
    public struct USB_INFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] szDevPath;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] szDevName;
        public UInt16 nVendorNum; // 设备厂商号
        public UInt16 nProductNum; // 设备产品号
    }
    /// <summary>
    /// eA4 is 1 and eA5 is 2 by increment after eDefult = 0.
    /// </summary>
    public enum ePaperType
    {
        eDefult = 0,
        eA4,
        eA5,
    }

    /// <summary>
    /// The values are explicit and have gaps at 12 to 15 and 22 to 31. From 32 on they run in
    /// groups of three per key, in the order click, double-click, press.
    /// </summary>
    public enum eKeyPress
    {
        CLICK = 1,
        DBCLICK = 2,
        PAGEUP = 3,
        PAGEDOWN = 4,
        CREATEPAGE = 5,
        KEY_A = 6,
        KEY_B = 7,
        KEY_C = 8,
        KEY_D = 9,
        KEY_E = 10,
        KEY_F = 11,
        KEY_UP = 16,
        KEY_DOWN = 17,
        KEY_YES = 18,
        KEY_NO = 19,
        KEY_CANCEL = 20,
        KEY_OK = 21,
        PAGEUPCLICK = 32,
        PAGEUPDBCLICK = 33,
        PAGEUPPRESS = 34,
        PAGEDOWNCLICK = 35,
        PAGEDOWNDBCLICK = 36,
        PAGEDOWNPRESS = 37,
        SELF1CLICK = 38,
        SELF1DBCLICK = 39,
        SELF1PRESS = 40,
        SELF2CLICK = 41,
        SELF2DBCLICK = 42,
        SELF2PRESS = 43,  
    }

    /// <summary>
    /// Every value is implicit, from VoteBegin = 0 to SearchStorage = 30. Adding a member anywhere
    /// but the end renumbers all the members after it.
    /// </summary>
    public enum cmdId
    {
        VoteBegin = 0,
        VoteMulti,
        VotePoll,
        VoteEnd,
        WriteBegin,
        WriteEnd,
        SyncBegin,
        SyncEnd,
        UpdateStop,
        GetConfig,
        DongleVersion,
        DongleScanStart,
        DongleScanStop,
        DongleDisconnect,
        VoteAnswer,
        EnterUsb,
        ExitUsb,
        AdjustMode,
        GetMac,
        GetNodeInfo,
        ModuleVersion,
        GetDeviceID,
        SearchMode,
        SwitchMode,
        UpdateSearch,
        UpdateWifi,
        GetMassMac,
        UpdateEmrStop,
        DeleteSync,
        GetPenType,
        SearchStorage,
    } // cmdId

    /// <summary>
    /// The struct is 7 bytes: one index byte followed by a fixed 6-byte array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct multi_vote_result {
        public byte deviceIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] res;
    }

    /// <summary>
    /// The packed struct is 28 bytes: three bytes, a 6-byte address at 3 to 8, an 18-byte name at 9
    /// to 26, and the type byte at 27. Here rssi is an unsigned byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct st_ble_device
    {
        public byte num;
        public byte rssi;
        public byte match;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] addr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public byte[] device_name;
        public byte device_type;
    };

    /// <summary>
    /// The struct is 4 bytes, each count an unsigned 16-bit value from 0 to 65535.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct storage_info
    {
        public ushort total;
        public ushort free;
    };

    /// <summary>
    /// This struct has the same 4-byte layout as `ST_VERSION`, but C# treats them as distinct
    /// types, so converting between them needs a field-by-field copy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct st_version
    {
        public byte version;
        public byte version2;
        public byte version3;
        public byte version4;
    }

    /// <summary>
    /// Values run 0 to 8 by implicit increment from BLE_STANDBY.
    /// </summary>
    public enum eDongleStatus
    {
        BLE_STANDBY = 0,
        BLE_SCANNING,
        BLE_CONNECTING,
        BLE_CONNECTED,
        BLE_ACTIVE_DISCONNECT,
        BLE_RECONNECTING,
        BLE_LINK_BREAKOUT,
        BLE_DFU_START,
        DONGLE_DFU,
    }

    /// <summary>
    /// This enum is internal, with values 0 to 3 by increment.
    /// </summary>
    internal enum eUpdateType
    {
        DONGLE_BLE = 0,
        DONGLE_MCU,
        SLAVE_MCU,
        MODULE_MCU,
    }

    /// <summary>
    /// Every value is implicit from Unknow = 0, so a member's number equals its position. The last
    /// member, T9W_H_TAL, is 82. `DEVICE_INFO.type` stores this enum, so new members belong only at
    /// the end, or every stored value after the insertion point shifts.
    /// </summary>
    public enum eDeviceType
    {
        Unknow = 0,
        TelmeVex_P7,
        Elite,
        Elite_Plus,
        TelmeVex_P1,
        Elite_Plus_New,
        T8A,
        W5E,
        J0_A5,
        Gateway,
        Dongle,
        J0_A4,
        T9A,
        X8,
        T7PL,
        T7E_TS,
        T7_TS,
        T7_XGL,
        T9_J0,
        J0_A4_P,
        T9E,
        J0_T9,
        T7_CY,
        D1_CY,
        C7,
        W7,
        S7_JD,
        DM6,
        T7A,
        T7_HI,
        T8B,
        T9B_YD,
        T7B_HF,
        X8E_A5,
        T9W,
        T8C,
        S7_SD,
        T7E,
        T7E_HFHH,
        S7_JD_M3,
        P1_CX_M3,
        T9A_EN,
        T9W_TY,
        T9B_YD2,
        S1_DE,
        J7E,
        J7B_HF,
        J7B_ZY,
        T8S,
        J7B,
        T9W_QX,
        K7_HW,
        K8_ZM,
        K7_C5,
        T7C_BN,
        T9W_YJ,
        T7PL_CL,
        T9W_WX,
        T8B_DH2,
        T9W_B_KZ,
        C5,
        T9B,
        T9B_ZXB,
        T8B_D2,
        T9W_A_TY,
        T9W_A_XF,
        W9_XF,
        S7_TY_A,
        S7_TY_B,
        T7C,
        T9W_TAL,
        X9,
        T7A_QX,
        X9_TAL,
        T9W_H,
        T10,
        T7PL_XDF,
        K8_HF,
        K8,
        J7B_XY,
        T9C,
        T9C_FB,
        T9W_H_TAL,
    } // device_type
}
