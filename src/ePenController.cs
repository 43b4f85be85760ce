/*
 * Turns raw reports from a native pen-device library into .NET events and point callbacks. Native
 * code calls the static recv_data with a 62-byte buffer, which is decoded into a ROBOT_REPORT,
 * queued under a shared lock, and signalled through an AutoResetEvent. A background thread started
 * by the private constructor takes all queued reports as one batch and sends each to the handler
 * chosen by the current device type. The handlers decode payloads with ByteToStruct and raise the
 * matching event or point delegate. Most public methods pass settings straight to native exports;
 * _ConnectInitialize must run before reports arrive, and _ConnectDispose stops the thread and
 * clears the singleton.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Generic;

namespace ePenGateway
{
    public class ePenController
    {
        /// <summary>
        /// The queue, lock and event are static because recv_data is static and native code calls
        /// it without an instance. They are the only channel between the native callback thread and
        /// the worker thread.
        /// </summary>
        static private Queue<ROBOT_REPORT> qData = new Queue<ROBOT_REPORT>();
        /// <summary>
        /// Every read or write of qData holds this lock: recv_data while enqueuing, and handleData
        /// while moving the batch out or clearing the queue on shutdown.
        /// </summary>
        static private object lockThis = new object();
        /// <summary>
        /// Auto-reset, so each wait consumes one signal. Several Set calls made before the worker
        /// wakes count as a single wake, which is why handleData empties the whole queue each time
        /// instead of taking one report.
        /// </summary>
        static private AutoResetEvent mEvent = new AutoResetEvent(false);

        /// <summary>
        /// GetInstance creates this on first use and _ConnectDispose sets it back to null. The next
        /// GetInstance call then builds a new controller with a new worker thread.
        /// </summary>
        static private ePenController _instance = null;
        /// <summary>
        /// Worker thread that runs handleData. The constructor sets it, and _ConnectDispose joins
        /// it and sets it to null.
        /// </summary>
        private Thread m_handleDataThread;
        /// <summary>
        /// Holds the delegate that native code receives as a function pointer. Keeping a managed
        /// reference stops the garbage collector from collecting it while native code can still
        /// call it.
        /// </summary>
        private DataCallBack m_ps;
        /// <summary>
        /// Plain point callback. It receives non-optimized points from handleP1Data when the P1
        /// event is not used, from the Nebula mass-data and raw-packet cases, and from
        /// outputPointData. Being public, it can be set directly as well as through initDeletgate.
        /// </summary>
        public returnPointData m_dataDelgate;

        private bool m_bVoteMulit = false;
        /// <summary>
        /// Decides whether handleP1Data decodes payloads as PEN_INFOF (with pen width) or PEN_INFO
        /// (with pressure). Only setTrailsIsOptimize changes it, and it sets the native optimize
        /// status in the same call so the managed decoding matches the native output.
        /// </summary>
        private bool m_bTrailsOptimize = false;
        /// <summary>
        /// Read by the worker thread once per report to choose a handler. It is set by
        /// _ConnectInitialize or the Device_Type property.
        /// </summary>
        public eDeviceType m_deviveType = eDeviceType.Dongle;
        
        public delegate void GateWayDeviceStatus(GATEWAY_STATUS gwS);
        public delegate void NodeDeviceStatus(NODE_STATUS ns);
        public delegate void OnLineStatus(int nIndex, bool bOnLine);
        public delegate void ExitVotePattern(string strValue);
        public delegate void GatewayError(NEBULA_ERROR errorCode);
        public delegate void SetDeviveNetNum(bool bres, byte bCustomNum, byte bClassNum, byte bDeviceNum);
        public delegate void FirmWare(byte bValue);
        public delegate void RawResult(byte bValue);
        public delegate void GatewayReboot(byte bValue);
        public delegate void GatewayVersion(string strVersion, byte bCustomNum, byte bClassNum, byte bDeviceNum, string strMac);
        public delegate void DeviceChange(bool bStatus, ushort uPid);
        public delegate void NodeDeviceMode(byte bValue);
        public delegate void KeyPress(eKeyPress Value);
        public delegate void ShowPage(byte deviceIndex,byte pageNumber,byte noteNumber);
        public delegate void ExitVote(byte[] status);
        public delegate void BigDataReport(byte bIndex, byte bPenStatus, short bx, short by, short bPress);
        public delegate void multiVoteResult(multi_vote_result result);
        public delegate void voteAnswerResult(byte deviceIndex, byte result);
        public delegate void subDeviceMac(int nIndex, string strMac);
        public delegate void retPenType(int type);
        public delegate void dongleStatus(eDongleStatus status);
        public delegate void dongleVersion(st_version version);
        public delegate void dongleSanResult(st_ble_device slaveInfo);
        public delegate void dongleDataPacket(PEN_INFO data);
        public delegate void dongleOptimizeDataPacket(byte status, ushort x, ushort y, float penWidthF);
        public delegate void slaveStatus(node_status status);
        public delegate void slaveVersion(st_version version);
        public delegate void slaveError(eSlaveError errorCode);
        public delegate void setName(int result);
        public delegate void enterAdjustMode();
        public delegate void adjustResult(eAdujstResult result);
        public delegate void getOfflineNoteData(byte noteCount);
        /// <summary>
        /// The header is passed by ref from a local copy that the handler decoded from the report
        /// payload.
        /// </summary>
        public delegate void startSyncNoteData(byte noteCount, ref note_header_info noteHeaderInfo);
        public delegate void syncNoteData(byte bPenStatus, short sx, short sy, short sPress);
        public delegate void endSyncNoteData();
		public delegate void returnP1PointData(byte bPenStatus, short sx, short sy, short sPress);
        public delegate void returnP1OptimizePointData(byte bPenStatus, ushort sx, ushort sy, float penWidthF);
        public delegate void returnOptimizePointData(byte bPenStatus, ushort bx, ushort by, float fPenWidthF);
        public delegate void retSearchStorage(int free, int total);
        /// <summary>
        /// bIndex carries report.reserved for Nebula mass data. The other point paths shown here
        /// pass 0.
        /// </summary>
        public delegate void returnPointData(byte bIndex, byte bPenStatus, short bx, short by,short bPress);
        /// <summary>
        /// Signature native code calls for every report. recv_data, the only target shown, reads
        /// just the first pointer.
        /// </summary>
        public delegate void DataCallBack(IntPtr byteArray, int nValue, IntPtr pValue);
        public delegate void DataCallBackEx(byte[] byteArray,int nValue, IntPtr pValue);
        /// <summary>
        /// All imports use the Cdecl calling convention and ANSI charset, so string arguments reach
        /// native code as narrow ANSI strings. This one registers the report callback and an opaque
        /// context pointer for the given device type.
        /// </summary>
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void ConnectInitialize(int nDeviceType, [MarshalAs(UnmanagedType.FunctionPtr)] DataCallBack pCallBack, IntPtr pContext);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int ConnectOpen();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void ConnectDispose();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern bool IsConnected();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void Send(cmdId pCmdId);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void Update(string strFileNameMcu, string strFileNameBle, IntPtr pVersion);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetConfig(int nCustumNum, int nClassNum, int nDeviceNum);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int GetDeviceCount();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern bool GetDeviceInfo(int i, ref USB_INFO usbinfo);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern bool GetDeviceInfo2(int i,ref DEVICE_INFO devInfo);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void ConnectSlave(int nID);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetSlaveName(string slaveName);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetIsHorizontal(bool bHorizontal);

        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int Width();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int Height();
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void Rotate(int nAngle);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetOptimizeStatus(bool bOptimize);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetPenWidth(float fPenWidth);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetPressStatus(bool bPress);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetPage(int nPage);

        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetPointDelay(float delay);

        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetPointDamping(float damping);

        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetKey(string key);

        /// <summary>
        /// These string setters pass an explicit length next to the string. The native side
        /// receives both, and callers supply the length.
        /// </summary>
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetClassSSID(string ssid,int len);
        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetClassPwd(string pwd, int len);

        [DllImport("ePenUsbWrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void SetStudentID(string id, int len);

        /// <summary>
        /// All events are raised only from the worker thread inside the three handlers. Subscribers
        /// therefore run on that background thread, not on the thread that subscribed.
        /// </summary>
        public event GateWayDeviceStatus gateWayStatusEvt;
        public event NodeDeviceStatus nodeStatusEvt;
        public event OnLineStatus onlineStatusEvt;
        public event ExitVotePattern exitVotePatternEvt;
        public event GatewayError gatewayErrorEvt;
        public event SetDeviveNetNum setDeviceNetNumEvt;
        public event FirmWare firWareEvt;
        public event RawResult rawResultEvt;
        public event GatewayReboot gatewayRebootEvt;
        public event GatewayVersion gatewatVersionEvt;
        public event DeviceChange deviceChangeEvt;
        public event NodeDeviceMode nodeDeviceModeEvt;
        public event KeyPress keyPressEvt;
        public event ShowPage showPageEvt;
        public event ExitVote exitVoteEvt;
        public event multiVoteResult multiVoteResultEvt;
        public event voteAnswerResult voteAnswerResultEvt;
        public event subDeviceMac subDeviceMacEvt;
        public event retPenType retPenTypeEvt;
        public event dongleStatus dongleStatusEvt;
        public event dongleVersion dongleVersionEvt;
        public event dongleSanResult dongleScanResultEvt;
        public event dongleDataPacket dongleDataPacketEvt;
        public event dongleOptimizeDataPacket dongleDataOptimizePacketEvt;

        public event slaveStatus slaveStatusEvt;
        public event slaveVersion slaveVersionEvt;
        public event slaveError slaveErrorEvt;
        public event enterAdjustMode enterAdjustModeEvt;
        public event adjustResult adjustResultEvt;
        /// <summary>
        /// 读取设备笔记
        /// </summary>
        public event getOfflineNoteData getOfflineNoteDataEvt;
        /// <summary>
        /// 高速数据传输开始报告
        /// </summary>
        public event startSyncNoteData startSyncNoteDataEvt;
        /// <summary>
        /// 高速传输数据报告
        /// </summary>
        public event syncNoteData syncNoteDataEvt;
        /// <summary>
        /// 高速传输结束报告
        /// </summary>
        public event endSyncNoteData endSyncNoteDataEvt;

        /// <summary>
		/// P1的远程数据点数据调用
		/// </summary>
		public event returnP1PointData returnP1PointDataEvt;
        /// <summary>
        /// P1的远程优化数据点数据调用
        /// </summary>
        public event returnP1OptimizePointData returnP1OptimizePointDataEvt;
        /// <summary>
        /// 正常优化数据点数据回调
        /// </summary>
        public event returnOptimizePointData returnOptimizePointDataEvt;
        /// <summary>
        /// 存储信息
        /// </summary>
        public event retSearchStorage retSearchStorageEvt;

        /// <summary>
        /// Loop flag for the worker. Only _ConnectDispose clears it, and it then sets mEvent so the
        /// blocked WaitOne returns and the loop sees the new value.
        /// </summary>
        private bool m_bRuning = true;
        /// <summary>
        /// Last online byte seen for each device index in ROBOT_ONLINE_STATUS reports. It starts at
        /// all zeros, so on the first report only indices with a non-zero byte raise an event.
        /// </summary>
        byte[] m_deviceStatus = new byte[60];
        /// <summary>
        /// The worker starts as soon as the singleton is built, before any native connection
        /// exists. It sleeps on mEvent until recv_data or _ConnectDispose signals.
        /// </summary>
        private ePenController()
        {
            if (m_handleDataThread == null)
            {
                m_bRuning = true;
                m_handleDataThread = new Thread(handleData);
                // A background thread does not keep the process alive when _ConnectDispose is
                // never called.
                m_handleDataThread.IsBackground = true;
                m_handleDataThread.Start();
            }
        }

        private void handleData()
        {
            while (m_bRuning)
            {
                // Blocks until recv_data queues a report or _ConnectDispose asks the thread to
                // stop.
                mEvent.WaitOne();

                // On a shutdown wake, reports still queued are discarded rather than dispatched.
                if (!m_bRuning)
                {
                    lock (lockThis)
                    {
                        qData.Clear();
                    }
                    break;
                }


                // Moves the whole queue into a local batch while holding the lock, then releases
                // it. Events are therefore raised without holding lockThis, and recv_data can keep
                // queuing while subscribers run. For example, three reports that arrived before
                // the wake are moved together and dispatched in arrival order.
                Queue<ROBOT_REPORT> q = new Queue<ROBOT_REPORT>();
                lock (lockThis)
                {
                    while (qData.Count > 0)
                    {
                        q.Enqueue(qData.Dequeue());
                    }
                }

                while (q.Count > 0)
                {
                    ROBOT_REPORT report = q.Dequeue();

                    // The device type is read again for each report. Changing Device_Type while a
                    // batch is being processed sends the rest of that batch to the new handler.
                    if (m_deviveType == eDeviceType.Dongle)
                    {
                        handleDongleData(ref report);
                    }
                    else if (m_deviveType == eDeviceType.TelmeVex_P1 || m_deviveType == eDeviceType.T7E_TS)
                    {
                        handleP1Data(ref report);
                    }
                    else
                    {
                        // Every device type other than Dongle, TelmeVex_P1 and T7E_TS goes to the
                        // Nebula handler.
                        handleNebulaData(ref report);
                    }
                }
            }
        }

        /// <summary>
        /// Handles TelmeVex_P1 and T7E_TS reports. Except for device-change reports, every report
        /// is decoded as a pen point, whatever its cmd_id.
        /// </summary>
        private void handleP1Data(ref ROBOT_REPORT report)
        {
            // A reserved byte of 0 means the device status is true. The product id comes from the
            // first two payload bytes in machine byte order, so on a little-endian machine the
            // bytes 0x34, 0x12 give 0x1234.
            if (report.cmd_id == (byte)ROBOT_NEBULA_TYPE.ROBOT_DEVICE_CHANGE)
            {
                if (deviceChangeEvt != null)
                {
                    bool stats = report.reserved == 0;
                    ushort pid = BitConverter.ToUInt16(report.payload, 0);
                    deviceChangeEvt(stats, pid);
                }
                return;
            }

            object obj = null;
            // The managed optimize flag picks the struct layout and must match the native optimize
            // status, because both read the same payload bytes.
            if(m_bTrailsOptimize)
            {
                obj = ByteToStruct(report.payload, typeof(PEN_INFOF));
                // ByteToStruct returns null when the payload is shorter than the struct, and the
                // report is then dropped without an event.
                if (obj == null)
                {
                    return;
                }

                PEN_INFOF s = (PEN_INFOF)obj;
                // The P1-specific event is used only for TelmeVex_P1 with a subscriber. T7E_TS, or
                // P1 with no subscriber, falls through to the general optimize event.
                if (m_deviveType == eDeviceType.TelmeVex_P1 && returnP1OptimizePointDataEvt != null)
                {
                    returnP1OptimizePointDataEvt(s.nStatus, s.nX, s.nY, s.fPenWidth);
                }
                else
                {
                    if (returnOptimizePointDataEvt != null)
                    {
                        returnOptimizePointDataEvt(s.nStatus, s.nX, s.nY, s.fPenWidth);
                    }
                }
            }
            else
            {
                obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                if (obj == null)
                {
                    return;
                }
                PEN_INFO t = (PEN_INFO)obj;
                // Same precedence as the optimized branch. The fallback sends the point to
                // m_dataDelgate with device index 0.
                if (m_deviveType == eDeviceType.TelmeVex_P1 && returnP1PointDataEvt != null)
                {
                    //报点事件
                    returnP1PointDataEvt(t.nStatus, t.nX, t.nY, t.nPress);
                }
                else
                {
                    if (m_dataDelgate != null)
                    {
                        //报点事件
                        m_dataDelgate(0, t.nStatus, t.nX, t.nY, t.nPress);
                    }
                }
            }  
        }

        /// <summary>
        /// Dispatches Nebula-family reports on cmd_id. Each case decodes only the payload bytes it
        /// needs, and several command types are accepted without raising any event.
        /// </summary>
        private void handleNebulaData(ref ROBOT_REPORT report)
        {
            ROBOT_NEBULA_TYPE type = (ROBOT_NEBULA_TYPE)report.cmd_id;
            switch (type)
            {
                // Decodes a node_status and raises its device_status byte as GATEWAY_STATUS.
                case ROBOT_NEBULA_TYPE.ROBOT_GATEWAY_STATUS:	// 上线下线
                    {
                        object obj = ByteToStruct(report.payload, typeof(node_status));
                        if (obj == null)
                        {
                            break;
                        }
                        node_status node_state = (node_status)obj;
                        if (gateWayStatusEvt != null)
                        {
                            gateWayStatusEvt((GATEWAY_STATUS)node_state.device_status);
                        }
                    }
                    break;
                // One node_status report raises two events: device_status as NODE_STATUS, and
                // note_num as the offline note count.
                case ROBOT_NEBULA_TYPE.ROBOT_NODE_STATUS:
                    {
                        object obj = ByteToStruct(report.payload, typeof(node_status));
                        if (obj == null)
                        {
                            break;
                        }
                        node_status node_state = (node_status)obj;
                        if (nodeStatusEvt != null)
                        {
                            nodeStatusEvt((NODE_STATUS)node_state.device_status);
                        }
                        //获取离线笔记通知
                        if (getOfflineNoteDataEvt != null)
                        {
                            getOfflineNoteDataEvt(node_state.note_num);
                        }
                    }
                    break;
                // The payload holds one status byte per device index, and an event is raised only
                // when a byte changes. For example, stored 0 and new 1 at index 3 gives
                // onlineStatusEvt(3, true); a later 0 gives (3, false); a repeated 1 raises
                // nothing. The stored bytes are updated only while a subscriber exists, so later
                // reports are compared with the older values.
                case ROBOT_NEBULA_TYPE.ROBOT_ONLINE_STATUS:
                    if (onlineStatusEvt != null)
                    {
                        bool bFlag = true;
                        for (int i = 0; i < report.payload.Length; i++)
                        {
                            byte newValue = report.payload[i];
                            if (newValue != m_deviceStatus[i])
                            {
                                m_deviceStatus[i] = newValue;
                                bFlag = newValue != 0;
                                onlineStatusEvt(i, bFlag);
                            }
                        }
                    }
                    break;
                // The first payload byte goes out as a decimal string, for example 5 becomes "5".
                // The whole payload array goes to exitVoteEvt.
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_VOTE:
                    {
                        byte bValue = report.payload[0];
                        string strValue = bValue.ToString();
                        if (exitVotePatternEvt != null)
                        {
                            exitVotePatternEvt(strValue);
                        }
                        if (exitVoteEvt != null)
                        {
                            exitVoteEvt(report.payload);
                        }
                    }
                    break;
                // The reserved byte of the report is passed as the device index, unlike the
                // raw-packet case, which always passes 0.
                case ROBOT_NEBULA_TYPE.ROBOT_MASS_DATA:
                    {
                        // Returning early skips the struct decoding when no one is listening.
                        if (m_dataDelgate == null)
                        {
                            break;
                        }
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                        if (obj == null)
                        {
                            break;
                        }
                        PEN_INFO pen_info = (PEN_INFO)obj;
                        if (m_dataDelgate != null)
                        {
                            //报点事件
                            m_dataDelgate(report.reserved, pen_info.nStatus, pen_info.nX, pen_info.nY, pen_info.nPress);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_GATEWAY_ERROR:
                    if (gatewayErrorEvt != null)
                    {
                        gatewayErrorEvt((NEBULA_ERROR)report.payload[0]);
                    }
                    break;
                // A first payload byte of 0 means success, and bytes 1 to 3 then hold the custom,
                // class and device numbers. Any other value raises false with three zeros.
                case ROBOT_NEBULA_TYPE.ROBOT_SET_DEVICE_NUM:
                    if (setDeviceNetNumEvt != null)
                    {
                        if (report.payload[0] == 0)
                        {
                            setDeviceNetNumEvt(true, report.payload[1], report.payload[2], report.payload[3]);
                        }
                        else
                        {
                            setDeviceNetNumEvt(false, 0, 0, 0);
                        }

                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_FIRMWARE_DATA:
                    if (firWareEvt != null)
                    {
                        firWareEvt(report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_RAW_RESULT:
                    if (rawResultEvt != null)
                    {
                        rawResultEvt(report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_GATEWAY_REBOOT:
                    if (gatewayRebootEvt != null)
                    {
                        gatewayRebootEvt(report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_GATEWAY_VERSION:
                    if (gatewatVersionEvt != null)
                    {
                        object obj = ByteToStruct(report.payload, typeof(ST_DEVICE_INFO));
                        if (obj == null)
                        {
                            break;
                        }
                        ST_DEVICE_INFO info = (ST_DEVICE_INFO)obj;
                        string strMac = GetMac(info.mac);
                        string strVersion = info.version.version4.ToString() + "."
                                     + info.version.version3.ToString() + "."
                                     + info.version.version2.ToString() + "."
                                     + info.version.version.ToString();

                        gatewatVersionEvt(strVersion, info.custom_num, info.class_num, info.device_num, strMac);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_DEVICE_CHANGE:
                    if (deviceChangeEvt != null)
                    {
                        // Same rule as in handleP1Data: a reserved byte of 0 means true, and the
                        // pid is the first two payload bytes.
                        bool stats = report.reserved == 0;
                        ushort pid = BitConverter.ToUInt16(report.payload, 0);
                        deviceChangeEvt(stats, pid);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_NODE_MODE:
                    if (nodeDeviceModeEvt != null)
                    {
                        nodeDeviceModeEvt(report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_KEY_PRESS:
                    if (keyPressEvt != null)
                    {
                        keyPressEvt((eKeyPress)report.payload[0]);
                    }
                    break;
                // The reserved byte is the device index, payload byte 0 is the page number and
                // byte 1 is the note number.
                case ROBOT_NEBULA_TYPE.ROBOT_SHOW_PAGE:
                    if (showPageEvt != null)
                    {
                        showPageEvt(report.reserved,report.payload[0], report.payload[1]);
                    }
                    break;
                // Raw point packets always go to m_dataDelgate with device index 0, after the
                // pressure is rewritten below.
                case ROBOT_NEBULA_TYPE.ROBOT_ORIGINAL_PACKET:
                    {
                        if (m_dataDelgate == null)
                        {
                            break;
                        }
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                        if (obj == null)
                        {
                            break;
                        }
                        PEN_INFO pen_info = (PEN_INFO)obj;
                        // Pressure from the device is replaced with a 0/1 flag derived from the
                        // status. Only PEN_WRITE maps to 1, and every other status maps to 0.
                        pen_info.nPress = pen_info.nStatus == (byte)ePenStatus.PEN_WRITE ? (short)1 : (short)0;
                        m_dataDelgate(0, pen_info.nStatus, pen_info.nX, pen_info.nY, pen_info.nPress);
                    }
                    break;
                // The packet is decoded as PEN_INFOF only when a subscriber exists, and no point
                // goes to m_dataDelgate for this type.
                case ROBOT_NEBULA_TYPE.ROBOT_OPTIMIZE_PACKET:
                    if (returnOptimizePointDataEvt != null)
                    {
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFOF));
                        if (obj == null)
                        {
                            break;
                        }
                        PEN_INFOF mt = (PEN_INFOF)obj;
                        returnOptimizePointDataEvt(mt.nStatus, mt.nX, mt.nY, mt.fPenWidth);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_VOTE_MULIT:
                    if (multiVoteResultEvt != null)
                    {
                        // The whole payload is decoded into a multi_vote_result struct. A payload
                        // shorter than the struct drops the report.
                        object obj = ByteToStruct(report.payload, typeof(multi_vote_result));
                        if (obj == null)
                        {
                            break;
                        }
                        multi_vote_result result = (multi_vote_result)obj;
                        multiVoteResultEvt(result);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_VOTE_ANSWER:
                    if (voteAnswerResultEvt != null)
                    {
                        // Payload byte 0 is the device index and byte 1 is the answer.
                        voteAnswerResultEvt(report.payload[0], report.payload[1]);
                    }                  
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_TRANS_BEGIN:
                    if (startSyncNoteDataEvt != null)
                    {
                        // The reserved byte carries the note count, and the payload carries the
                        // note header.
                        byte noteCount = report.reserved;
                        note_header_info headerInfo = (note_header_info)ByteToStruct(report.payload, typeof(note_header_info));
                        startSyncNoteDataEvt(noteCount, ref headerInfo);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_TRANS_END:
                    if (endSyncNoteDataEvt != null)
                    {
                        endSyncNoteDataEvt();
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_PACKET:
                    {
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                        if (obj == null)
                        {
                            // Returning here has the same effect as breaking, because nothing
                            // follows the switch.
                            return;
                        }
                        if (syncNoteDataEvt != null)
                        {
                            PEN_INFO mt = (PEN_INFO)obj;
                            syncNoteDataEvt(mt.nStatus, mt.nX, mt.nY, mt.nPress);
                        }
                    }
                    break;
                // The first six payload bytes are written as upper-case hex with no separators, so
                // 0A 1B 2C 3D 4E 5F gives "0A1B2C3D4E5F". GetMac uses lower case, so the two MAC
                // events format differently. The reserved byte is the device index.
                case ROBOT_NEBULA_TYPE.ROBOT_MASS_MAC:
                    if (subDeviceMacEvt != null)
                    {
                        StringBuilder hexMac = new StringBuilder();
                        for (int i = 0; i < 6; i++)
                        {
                            hexMac.Append(report.payload[i].ToString("X2"));
                        }
                        subDeviceMacEvt(report.reserved, hexMac.ToString());
                    }                 
                    break;
                case ROBOT_NEBULA_TYPE.TELMEVEX_TYPE:
                    if (retPenTypeEvt != null)
                    {
                        // The first payload byte is widened to int as the pen type.
                        retPenTypeEvt(report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SEARCH_STORAGE:
                    {
                        object obj = ByteToStruct(report.payload, typeof(storage_info));
                        if (obj == null)
                        {
                            break;
                        }
                        if (retSearchStorageEvt != null)
                        {
                            storage_info storeInfo = (storage_info)obj;
                            retSearchStorageEvt(storeInfo.free, storeInfo.total);
                        }
                    }
                    break;
                // These command types, and any not listed, are accepted without raising an event.
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_VOTE:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_SYNC:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_SYNC:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_GET_SYNC_HEAD:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_PASSWORD:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_CLASS_SSID:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_CLASS_PWD:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_STUDENT_ID:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_SECRET:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_UPDATE_SEARCH:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_UPDATE_WIFI:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_BIG_DATA:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_BIG_DATA:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_DFU:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_FIRMWARE_LEN:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_FIRMWARE_CHECK_SUM:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_DFU:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_DEVICE_CHANGED:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_NODE_INFO:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_NODE_ERROR:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_RTC: // 设置时间
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches reports when the device type is Dongle. It shares several cases with the
        /// Nebula handler but adds dongle and slave commands, and it passes device index 0 for page
        /// events.
        /// </summary>
        private void handleDongleData(ref ROBOT_REPORT report)
        {
            ROBOT_NEBULA_TYPE type = (ROBOT_NEBULA_TYPE)report.cmd_id;
            switch (type)
            {
                case ROBOT_NEBULA_TYPE.ROBOT_DONGLE_STATUS:
                    {
                        // Payload byte 0 is the status and byte 1 is the mode. Mode 1 raises the
                        // status byte as eDongleStatus, mode 2 raises DONGLE_DFU whatever the
                        // status byte is, and any other mode raises nothing.
                        byte status = report.payload[0];
                        byte mode = report.payload[1];

                        if (1 == mode)
                        {
                            if (dongleStatusEvt != null)
                            {
                                dongleStatusEvt((eDongleStatus)status);
                            }
                        }
                        else if (2 == mode)
                        {
                            if (dongleStatusEvt != null)
                            {
                                dongleStatusEvt(eDongleStatus.DONGLE_DFU);
                            }
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_DONGLE_VERSION:
                    {
                        // The decoded st_version is passed on as a struct value.
                        object obj = ByteToStruct(report.payload, typeof(st_version));
                        if (dongleVersionEvt != null)
                        {
                            dongleVersionEvt((st_version)obj);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_DONGLE_SCAN_RES:
                    {
                        // The payload is decoded into an st_ble_device describing one device found
                        // during a scan.
                        st_ble_device device = (st_ble_device)ByteToStruct(report.payload, typeof(st_ble_device));
                        if (dongleScanResultEvt != null)
                        {
                            dongleScanResultEvt(device);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SLAVE_STATUS:
                    {
                        object obj = ByteToStruct(report.payload, typeof(node_status));
                        if (slaveStatusEvt != null)
                        {
                            slaveStatusEvt((node_status)obj);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SLAVE_VERSION:
                    {
                        // The first two payload bytes are skipped and the rest is decoded as
                        // st_version. A payload of n bytes gives a buffer of n - 2 bytes.
                        int size = report.payload.Length;
                        byte[] payload = new byte[size - 2];
                        Array.ConstrainedCopy(report.payload, 2, payload, 0, size - 2);

                        object obj = ByteToStruct(payload, typeof(st_version));
                        if (slaveVersionEvt != null)
                        {
                            slaveVersionEvt((st_version)obj);
                        }

                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SLAVE_ERROR:
                    if (slaveErrorEvt != null)
                    {
                        slaveErrorEvt((eSlaveError)report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_ADJUST_MODE:
                    if (enterAdjustModeEvt != null)
                    {
                        enterAdjustModeEvt();
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_MODULE_ADJUST_RESULT:
                    if (adjustResultEvt != null)
                    {
                        adjustResultEvt((eAdujstResult)report.payload[0]);
                    }
                    break;
                // These dongle command types are accepted without an event.
                case ROBOT_NEBULA_TYPE.ROBOT_SET_NAME:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_MODULE_VERSION:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ORIGINAL_PACKET:
                    {
                        // Unlike the Nebula raw-packet case, the point goes to dongleDataPacketEvt
                        // as a whole PEN_INFO instead of to m_dataDelgate.
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                        if (dongleDataPacketEvt != null)
                        {
                            PEN_INFO pen_info = (PEN_INFO)obj;
                            // This uses the same 0/1 pressure rule as the Nebula original packet:
                            // only PEN_WRITE means pressed.
                            pen_info.nPress = pen_info.nStatus == (byte)ePenStatus.PEN_WRITE ? (short)1 : (short)0;
                            // Every dongle raw point is also written to the console output with
                            // its coordinates and 0/1 pressure.
                            Console.WriteLine("recv dongle origin packet x = {0} y = {1} press = {2}", pen_info.nX, pen_info.nY, pen_info.nPress);
                            dongleDataPacketEvt(pen_info);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_OPTIMIZE_PACKET:
                    {
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFOF));
                        if (dongleDataOptimizePacketEvt != null)
                        {
                            PEN_INFOF mt = (PEN_INFOF)obj;
                            dongleDataOptimizePacketEvt(mt.nStatus, mt.nX, mt.nY, mt.fPenWidth);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_TRANS_BEGIN:
                    if (startSyncNoteDataEvt != null)
                    {
                        // Same layout as the Nebula sync start: the reserved byte is the note
                        // count and the payload is the header.
                        byte noteCount = report.reserved;
                        note_header_info noteHeaderInfo = (note_header_info)ByteToStruct(report.payload, typeof(note_header_info));
                        startSyncNoteDataEvt(noteCount, ref noteHeaderInfo);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_TRANS_END:
                    if (endSyncNoteDataEvt != null)
                    {
                        endSyncNoteDataEvt();
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SYNC_PACKET:
                    {
                        object obj = ByteToStruct(report.payload, typeof(PEN_INFO));
                        if (obj == null)
                        {
                            return;
                        }
                        if (syncNoteDataEvt != null)
                        {
                            PEN_INFO mt = (PEN_INFO)obj;
                            syncNoteDataEvt(mt.nStatus, mt.nX, mt.nY, mt.nPress);
                        }
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_ENTER_SYNC:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_EXIT_SYNC:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_GET_SYNC_HEAD:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_KEY_PRESS:
                    if (keyPressEvt != null)
                    {
                        keyPressEvt((eKeyPress)report.payload[0]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SHOW_PAGE:
                    if (showPageEvt != null)
                    {
                        // The dongle path always passes device index 0, while the Nebula path
                        // passes the reserved byte.
                        showPageEvt(0, report.payload[0], report.payload[1]);
                    }
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_DEVICE_CHANGE:
                    if (deviceChangeEvt != null)
                    {
                        bool stats = report.reserved == 0;
                        ushort pid = BitConverter.ToUInt16(report.payload, 0);
                        deviceChangeEvt(stats, pid);
                    }
                    break;
                // Vote answers and clock reports are accepted without an event on a dongle.
                case ROBOT_NEBULA_TYPE.ROBOT_VOTE_ANSWER:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SET_RTC:
                    break;
                case ROBOT_NEBULA_TYPE.ROBOT_SEARCH_STORAGE:
                    {
                        object obj = ByteToStruct(report.payload, typeof(storage_info));
                        if (obj == null)
                        {
                            break;
                        }
                        if (retSearchStorageEvt != null)
                        {
                            storage_info storeInfo = (storage_info)obj;
                            retSearchStorageEvt(storeInfo.free, storeInfo.total);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes each byte as two lower-case hex digits with no separators, so bytes 0A FF give
        /// "0aff". An empty array gives an empty string.
        /// </summary>
        string GetMac(byte[] mac)
        {
            StringBuilder hexMac = new StringBuilder();
            foreach (byte number in mac)
            {
                hexMac.AppendFormat("{0:x2}", number);
            }
            return hexMac.ToString();
        }

        /// <summary>
        /// Lazy singleton. The first call also starts the worker thread through the constructor,
        /// and after _ConnectDispose the next call creates a new instance.
        /// </summary>
        public static ePenController GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ePenController();
            }
            return _instance;
        }

        /// <summary>
        /// Setting this changes which handler the worker uses from the next dequeued report on. It
        /// does not reconfigure the native side.
        /// </summary>
        public eDeviceType Device_Type
        {
            get { return m_deviveType; }
            set { m_deviveType = value; }
        }


        /// <summary>
        /// The delegate is stored in m_ps before it is passed to native code so it stays reachable.
        /// The device type is set first so reports arriving right after registration go to the
        /// matching handler.
        /// </summary>
        public void _ConnectInitialize(eDeviceType eDevTy,IntPtr pContext)
        {
            m_ps = new DataCallBack(recv_data);
            m_deviveType = eDevTy;
            ConnectInitialize((int)eDevTy, m_ps, pContext);
        }
        /// <summary>
        /// Static entry point that native code calls on its own thread. It copies exactly 62 bytes
        /// from the pointer, ignores the other two arguments, decodes the bytes as a ROBOT_REPORT
        /// and queues it for the worker.
        /// </summary>
        static void recv_data(IntPtr byteArray, int nValue, IntPtr pValue)
        {
            Byte[] bytes = new Byte[62];
            Marshal.Copy(byteArray, bytes, 0, 62);
            object obj = ByteToStruct(bytes, typeof(ROBOT_REPORT));
            lock (lockThis)
            {
                qData.Enqueue((ROBOT_REPORT)obj);
            }
            // The signal is sent after the lock is released, so the worker can take the batch at
            // once.
            mEvent.Set();
        }

        /// <summary>
        /// Returns the native open result unchanged.
        /// </summary>
        public int _ConnectOpen()
        {
            return ConnectOpen();
        }

        /// <summary>
        /// Order matters: clear the loop flag, wake the worker so it can leave WaitOne, wait up to
        /// 500 ms, abort the thread if it has not finished, then close the native connection and
        /// drop the singleton.
        /// </summary>
        public void _ConnectDispose()
        {
            if (m_bRuning || m_handleDataThread != null)
            {
                m_bRuning = false;
                // Without this Set the worker would stay blocked in WaitOne and never see the
                // cleared flag.
                mEvent.Set();
                if (!m_handleDataThread.Join(500))
                {
                    m_handleDataThread.Abort();
                }
                m_handleDataThread = null;
            }
            ConnectDispose();
            if (_instance != null)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Only closes the native connection. The worker thread and the singleton stay alive, so a
        /// later connection can reuse them.
        /// </summary>
        public void _CloseConnect()
        {
            ConnectDispose();
        }

        public bool _IsConnected()
        {
            return IsConnected();
        }

        public void _Send(cmdId pCmdId)
        {
            Send(pCmdId);
        }
        public void _Update(string strFileNameMcu, string strFileNameBle, IntPtr pVersion)
        {
            Update(strFileNameMcu, strFileNameBle, pVersion);
        }
        public void _SetConfig(int nCustumNum,int nClassNum,int nDeviceNum)
        {
            SetConfig(nCustumNum, nClassNum, nDeviceNum);
        }


        /// <summary>
        /// Returns false and leaves every output unchanged when the first native query fails. The
        /// name is decoded as ASCII and cut at the first NUL, so the bytes "Pen" followed by zero
        /// bytes give "Pen". dtype changes only when the second query succeeds; otherwise the
        /// caller's value is kept.
        /// </summary>
        public bool _GetAvailableDevice(int i, ref ushort nPid, ref ushort nVid, ref String strName, ref eDeviceType dtype)
        {
            USB_INFO usbInfo = new USB_INFO();
            bool ret = GetDeviceInfo(i,ref usbInfo);
            if (!ret)
            {
                return false;
            }
            strName = Encoding.ASCII.GetString(usbInfo.szDevName);
            int index = strName.IndexOf('\0');
            if(index >= 0)
            {
                strName = strName.Substring(0, index);
            }
            nVid = usbInfo.nVendorNum;
            nPid = usbInfo.nProductNum;

            DEVICE_INFO devInfo = new DEVICE_INFO();
            if (GetDeviceInfo2(i, ref devInfo))
            {
                dtype = devInfo.type;
            }

            return ret;
        }

        /// <summary>
        /// Only reads the ref parameter and stores the delegate for later point reports.
        /// </summary>
        public void initDeletgate(ref returnPointData datad)
        {
            m_dataDelgate = datad;
        }

        /// <summary>
        /// Lets callers send a point through the same delegate the handlers use, with the same null
        /// check.
        /// </summary>
        public void outputPointData(byte bIndex, byte bPenStatus, short bx, short by, short bPress)
        {
            if (m_dataDelgate != null)
            {
                m_dataDelgate(bIndex, bPenStatus, bx, by, bPress);
            }
        }
        public int _GetDeviceCount()
        {
            return GetDeviceCount();
        }

        public void connectSlaveDevice(int nID)
        {
            ConnectSlave(nID);
        }

        public void setSlaveDeviceName(string strSlaveName)
        {
            SetSlaveName(strSlaveName);
        }

        public void setIsHorizontal(bool bHorizontal)
        {
            SetIsHorizontal(bHorizontal);
        }

        public int getWidth()
        {
            return Width();
        }

        public int getHeight()
        {
            return Height();
        }

        public void rotate(int nAngle)
        {
            Rotate(nAngle);
        }

        /// <summary>
        /// Keeps the managed decoding flag and the native optimize status in step. Only
        /// handleP1Data reads the managed flag.
        /// </summary>
        public void setTrailsIsOptimize(bool bOptimize)
        {
            m_bTrailsOptimize = bOptimize;
            SetOptimizeStatus(bOptimize);
        }

        public void setPenWidthF(float fPenWidth)
        {
            SetPenWidth(fPenWidth);
        }

        public void setPressStatus(bool bPress)
        {
            SetPressStatus(bPress);
        }

        public void setPage(int nPage)
        {
            SetPage(nPage);
        }

        public void setPointDelay(float delay)
        {
            SetPointDelay(delay);
        }

        public void setPointDamping(float damping)
        {
            SetPointDamping(damping);
        }

        public void setKey(string keyStr)
        {
            SetKey(keyStr);
        }

        public void setClassSSID(string ssid, int len)
        {
            SetClassSSID(ssid, len);
        }
        public void setClassPwd(string pwd, int len)
        {
            SetClassPwd(pwd, len);
        }

        public void setStudentID(string id, int len)
        {
            SetStudentID(id, len);
        }

        /// <summary>
        /// The size comes from Marshal.SizeOf for the type. A shorter array gives null, and a
        /// longer one has only its first size bytes used; for an 8-byte struct and a 62-byte array,
        /// bytes 0 to 7 are read. The bytes are copied into an unmanaged buffer, converted with
        /// PtrToStructure, and the buffer is freed.
        /// </summary>
        public static object ByteToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }
            // PtrToStructure reads from unmanaged memory, so the bytes are first copied into a
            // buffer of exactly the struct size.
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, structPtr, size);
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);

            return obj;
        }
    }
}
