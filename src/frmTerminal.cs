/*
 * A WinForms terminal that frames commands in the DORDERIX protocol and sends them to LED display
 * controllers over a serial port, TCP or UDP, then waits for an acknowledgement before going on.
 * Button handlers build a payload from hex text, a composed program or a file, and pass it to
 * DORDERIX_DeviceListDataSend, DORDERIX_DataSend or DORDERIX_PacketSend. Each sender clears
 * dorderix_sys_synch_flag, starts tmrRespond and pumps messages until the flag is set. The flag is
 * set by a reply handler (DORDERIX_NetDataReceived, or the serial poll through
 * DORDERIX_ReceviceProtocolDataDecode) or by the timeout tick. The outcome is read from
 * dorderix_sys_synch_obj, and a device query reply is decoded by DORDERIX_DataParse into
 * displaydeviceinfo and the device list view.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using DORDERIX_LedSDKLib;
using AsynchronousSocket;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace SerialPortTerminal
{
    public partial class frmTerminal : Form
    {
        #region 端口定义

        #region 发送与接收类

        /**************************解析一包数据********************/
        private void DORDERIX_DataParse(DORDERIXCommand icommand, byte[] ibuf)
        {
            // Decodes the reply payload for the command just sent. DORDERIX_DataSend calls it only
            // after the acknowledgement came back ALLOK, with the payload held in
            // DORDERIX_RCV_FrameData.
            int index;

            // Sets the shared result to ALLOK again, matching the check the caller already passed.
            dorderix_sys_synch_obj = DORDERIX_ErrorCode.ALLOK;
            switch (icommand)
            {
                case DORDERIXCommand.DORDERIX_CMD_CHECK_DEVICE:
                case DORDERIXCommand.DORDERIX_CMD_CHECK_DEVICE1:
                    StatusLabel_TCPIP.Text = "查询控制卡参数成功";
                    // Device info layout by byte offset: width 0-1, height 2-3, colour 4, OEType
                    // 6, DataType 7, baud 10, RS485 id 11, scan type 14, IP 20-23, gateway 24-27,
                    // subnet 28-31, MAC 32-37, version 38-53. The payload must therefore hold at
                    // least 54 bytes.
                    index = 0;
                    // The slot is device_index, which btnQuery_Click sets to the current row count
                    // before the query. The array has 256 slots.
                    displaydeviceinfo[device_index] = new devicepar();
                    displaydeviceinfo[device_index].deviceindex = device_index;
                    // Little-endian 16-bit value with the low byte first. For example, bytes 0x40,
                    // 0x01 give 0x0140 = 320.
                    displaydeviceinfo[device_index].DisplayWidth = (UInt16)(ibuf[index] + (ibuf[index + 1] << 8));
                    index += 2;
                    displaydeviceinfo[device_index].DisplayHeight = (UInt16)(ibuf[index] + (ibuf[index + 1] << 8));
                    index += 2;
                    displaydeviceinfo[device_index].DisplayColor = ibuf[index++];
                    // Skips one byte between colour and OEType.
                    index++;
                    displaydeviceinfo[device_index].OEType = ibuf[index++];
                    displaydeviceinfo[device_index].DataType = ibuf[index++];
                    index += 2;//保留
                    displaydeviceinfo[device_index].USARTBaudrate = ibuf[index++];
                    displaydeviceinfo[device_index].RS485ID = ibuf[index++];
                    index += 2;//保留
                    displaydeviceinfo[device_index].ScanType = ibuf[index++];
                    try
                    {
                        // The list box belongs to the UI thread, so the update is marshalled with
                        // Invoke. An exception from the delegate, such as a scan type beyond the
                        // list's range, is swallowed and parsing goes on.
                        this.listBox_ScanType.Invoke(new EventHandler((o, ea) =>
                        {
                            this.DeviceConfigScanListConfig(this.displaydeviceinfo[device_index].ScanType);
                        }));
                    }
                    catch { }
                    // Moves from offset 15 to 20, the start of the IP address.
                    index += 5;
                    displaydeviceinfo[device_index].IPAddr = ibuf[index].ToString() + "." + ibuf[index + 1].ToString() + "." + ibuf[index + 2].ToString() + "." + ibuf[index + 3].ToString();
                    index += 4;
                    displaydeviceinfo[device_index].Gateway = ibuf[index].ToString() + "." + ibuf[index + 1].ToString() + "." + ibuf[index + 2].ToString() + "." + ibuf[index + 3].ToString();
                    index += 4;
                    displaydeviceinfo[device_index].Submark = ibuf[index].ToString() + "." + ibuf[index + 1].ToString() + "." + ibuf[index + 2].ToString() + "." + ibuf[index + 3].ToString();
                    index += 4;
                    // MAC bytes are written as two-digit upper-case hex joined by dots, e.g.
                    // 00.1A.2B.3C.4D.5E.
                    displaydeviceinfo[device_index].MACAddr = ibuf[index].ToString("X2") + "." + ibuf[index + 1].ToString("X2") + "." + ibuf[index + 2].ToString("X2") + "." + ibuf[index + 3].ToString("X2") + "." + ibuf[index + 4].ToString("X2") + "." + ibuf[index + 5].ToString("X2");
                    index += 6;
                    char[] DeviceVer = new char[16];
                    // Array.Copy widens each byte to one char, so the 16 version bytes become a
                    // 16-character string as they stand.
                    Array.Copy(ibuf, index, DeviceVer, 0, 16);
                    displaydeviceinfo[device_index].Ver = new String(DeviceVer);
                    try
                    {
                        this.listView_Devicelist.Invoke(new EventHandler((o, ea) =>
                        {
                            // Looks for an existing row whose column 0 equals this slot number or
                            // whose column 2 equals this MAC. If one is found, the loop breaks
                            // early and no row is added, so re-querying a known device leaves the
                            // list unchanged.
                            int i = 0; 
                            for (i = 0; i < this.listView_Devicelist.Items.Count; i++)
                            {
                                if (this.listView_Devicelist.Items[i].SubItems[0].Text == device_index.ToString() || this.listView_Devicelist.Items[i].SubItems[2].Text == displaydeviceinfo[device_index].MACAddr)
                                    break;
                            }
                            // subindex is a form field reused as the running column counter for
                            // the row being built.
                            subindex = 0;
                            if (i == this.listView_Devicelist.Items.Count && displaydeviceinfo[device_index].MACAddr != null)
                            {
                                // The new row is then addressed as Items[device_index]. That works
                                // because device_index was set to the row count, so the added item
                                // lands at that position.
                                this.listView_Devicelist.Items.Add(device_index.ToString());
                                // Each column is created with a placeholder through SubItems.Add
                                // and then overwritten. Columns are 0 slot, 1 IP, 2 MAC, 3
                                // gateway, 4 subnet, 5 version, and the senders read the IP back
                                // from column 1.
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = device_index.ToString();
                                this.listView_Devicelist.Items[device_index].SubItems.Add("IP");
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = displaydeviceinfo[device_index].IPAddr;
                                this.listView_Devicelist.Items[device_index].SubItems.Add("MAC");
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = displaydeviceinfo[device_index].MACAddr;
                                this.listView_Devicelist.Items[device_index].SubItems.Add("strgateway");
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = displaydeviceinfo[device_index].Gateway;
                                this.listView_Devicelist.Items[device_index].SubItems.Add("strsubmask");
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = displaydeviceinfo[device_index].Submark;
                                this.listView_Devicelist.Items[device_index].SubItems.Add("ver");
                                this.listView_Devicelist.Items[device_index].SubItems[subindex++].Text = new String(DeviceVer);
                                // i equals 0 here only when the list was empty, since the search
                                // ran past every row.
                                if (i == 0)
                                {
                                    //第一个发现设备的时候默认为打勾状态
                                    this.listView_Devicelist.Items[device_index].Checked = true;
                                }
                            }
                        }));
                    }
                    catch { }
                    break;
                // The remaining commands carry no payload to decode and only report success on the
                // status label.
                case DORDERIXCommand.DORDERIX_CMD_CONFIG:
                    StatusLabel_TCPIP.Text  = "配置屏参成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_SETTING:
                    StatusLabel_TCPIP.Text = "显示屏硬件配置成功"; 
                    break;
                case DORDERIXCommand.DORDERIX_CMD_SACNLINE:
                    StatusLabel_TCPIP.Text  = "扫描走线设置成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_TIME:
                    StatusLabel_TCPIP.Text = "校时成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_REALAY_CONTROL:
                    StatusLabel_TCPIP.Text = "继电器控制成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_LIGHT_SETTING:
                    StatusLabel_TCPIP.Text = "亮度调节成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_NET_SETTING:
                    StatusLabel_TCPIP.Text = "网络参数配置成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_COM_SETTING:
                    StatusLabel_TCPIP.Text = "RS485通讯配置成功";
                    break;
                // All font file and firmware transfers share one generic success message.
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_16CH_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_16EN_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_32CH_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_32EN_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FIRMWARE_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_24EN_UPDATE:
                case DORDERIXCommand.DORDERIX_CMD_FONTFILE_24CH_UPDATE:
                    StatusLabel_TCPIP.Text = "发送成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_GEN_MESSAGE:
                    StatusLabel_TCPIP.Text = "常规显示数据成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_INT_MESSAGE:
                    StatusLabel_TCPIP.Text = "即时信息成功";
                    break;
                case DORDERIXCommand.DORDERIX_CMD_STOP_INT_MESSAGE:
                    StatusLabel_TCPIP.Text = "中断即时信息成功";
                    break;

                // These two commands are acknowledged with no status change.
                case DORDERIXCommand.DORDERIX_TEST_MODE:

                    break;
                case DORDERIXCommand.DORDERIX_CMD_TIME_ONOFF_DISPLAY:

                    break;
            }
        }

        /**************************接收应答数据****************************/
        private DORDERIX_ErrorCode DORDERIX_ReceviceProtocolDataDecode(ref byte[] rData)
        {
            // Fixed 256-byte buffer. Bytes not filled by the read stay zero, and the whole buffer
            // is parsed and logged, so the logged length is always 256.
            byte[] rbuf = new byte[MaxReceveDataBufferLength];
            // Blocks the calling thread for 300 ms so the rest of the reply frame can arrive
            // before the pending count is read.
            Thread.Sleep(300);
            // If more bytes are waiting than the buffer holds, nothing is read and
            // FrameLengthError is returned.
            if (comport.BytesToRead > rbuf.Length)
            {
                return DORDERIX_ErrorCode.FrameLengthError;
            }

            comport.Read(rbuf, 0, comport.BytesToRead);
            DORDERIX_RCV_FrameData.dorderix_FramePrase(rbuf);
            string showstring = "<接收> [" + rbuf.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(rbuf, 0, rbuf.Length).Replace('-', ' ');
            SetMyTextBoxValue(showstring);
            // The parse result is stored on the shared receive frame, which DORDERIX_DataSend
            // later reads for the payload.
            var val = DORDERIX_RCV_FrameData.dorderix_ErrorCode;
            //得到结果
            if (val == DORDERIX_ErrorCode.ALLOK)
            {
                // Releases the sender waiting on the flag. On any other code the flag stays clear,
                // so the sender waits until tmrRespond reports a timeout.
                dorderix_sys_synch_flag = true;
                dorderix_sys_synch_obj = DORDERIX_ErrorCode.ALLOK;
            }
            else
            {
                // On an error the raw buffer goes back through rData; tmrComPoll_Tick, the only
                // caller shown, discards it.
                rData = rbuf;
            }

            return val;

        }
        #endregion

        #endregion

        #region 函数实现
        #region 命令发送处理类
        //发送数据处理函数
        /*主要发送函数*/
        #region TCP/IP连接设备

        private bool DORDERIX_DeviceListDataSend(ShowAction act, int overtime,
            DORDERIXCommand cmd, byte addr, int all_length, int index, byte[] data)
        {
            // Sends one framed command to every checked device in turn, over TCP on port 10000,
            // with the IP read from column 1 of each row. iBret is overwritten on each pass, so
            // the value returned is the last device's result.
            bool iBret = false;

            if (this.listView_Devicelist.CheckedItems.Count > 0)
            {
                foreach (int i in this.listView_Devicelist.CheckedIndices)
                {
                    string strip = this.listView_Devicelist.Items[i].SubItems[1].Text;
                    // IPAddress.Parse throws FormatException if the column text is not an address.
                    // The exception is not caught here.
                    System.Net.IPAddress ip = System.Net.IPAddress.Parse(strip);
                    Int32 iPortNo = 10000;
                    iBret = DORDERIX_DataSend(DORDERIX_PORT.port_net_tcpip, ip, iPortNo, act, overtime, cmd, addr, all_length, index, data);
                }
            }
            else
            {
                // With no checked row, nothing is sent and false is returned.
                MessageBox.Show("必须勾选一个屏");
            }

            return iBret;
        }

        #endregion

        #region TCP/IP连接设备

        private bool DORDERIX_DeviceListDataSend(ShowAction act, int overtime, byte[] data)
        {
            // Same device loop as the framed overload above, but the bytes are sent as given, with
            // no protocol frame added.
            bool iBret = false;

            if (this.listView_Devicelist.CheckedItems.Count > 0)
            {
                foreach (int i in this.listView_Devicelist.CheckedIndices)
                {
                    string strip = this.listView_Devicelist.Items[i].SubItems[1].Text;
                    System.Net.IPAddress ip = System.Net.IPAddress.Parse(strip);
                    Int32 iPortNo = 10000;
                    iBret = DORDERIX_DataSend(DORDERIX_PORT.port_net_tcpip, ip, iPortNo, act, overtime, data);
                }
            }
            else
            {
                MessageBox.Show("必须勾选一个屏");
            }

            return iBret;
        }

        #endregion


        #region 协议数据打包

        private bool DORDERIX_PacketSend(DORDERIX_PORT port, System.Net.IPAddress ip, int iPortNo,
            ShowAction act, int overtime,
            DORDERIXCommand cmd, byte addr, byte[] data)
        {
            // Sends data as a sequence of frames of at most 1024 bytes to one device. Each frame
            // must be acknowledged before the next is sent.
            DORDERIX_FrameData FrameData = new DORDERIX_FrameData();
            int number_packets = 0, data_index = 0;
            // Ceiling division. For example, 2500 bytes gives 2500 / 1024 = 2 with a remainder of
            // 452, so 3 packets of 1024, 1024 and 452 bytes. Empty data gives 0 packets, and true
            // is returned with nothing sent.
            int number = (data.Length % IAP_MaxFirmwarePackSize) == 0 ? (data.Length / IAP_MaxFirmwarePackSize) : ((data.Length / IAP_MaxFirmwarePackSize) + 1);
            int data_length = data.Length;
            // Connects once before the loop, and reuses the socket when it is already connected to
            // the same endpoint.
            this.mClientTCPIPConnectServer(ip, iPortNo);
            try
            {
                while (number_packets < number)
                {
                    FrameData.dorderix_Addr = addr;
                    FrameData.dorderix_cmd = cmd;
                    // Each frame carries its packet number starting at 0, the total length of the
                    // whole transfer, and its own chunk size in dorderix_size.
                    FrameData.dorderix_index = (UInt16)(number_packets++);
                    FrameData.dorderix_length = (UInt32)(data.Length);
                    if (data == null)
                    {
                        FrameData.dorderix_size = 0;
                    }
                    else
                    {
                        FrameData.dorderix_size = (UInt32)Math.Min(data_length, IAP_MaxFirmwarePackSize);
                    }
                    // Full chunks advance data_index by 1024. The final partial chunk takes
                    // whatever remains and sets data_length to 0.
                    if (data_length > IAP_MaxFirmwarePackSize)
                    {
                        FrameData.dorderix_DataBuffer = new byte[IAP_MaxFirmwarePackSize];
                        Array.Copy(data, data_index, FrameData.dorderix_DataBuffer, 0, IAP_MaxFirmwarePackSize);
                        data_length -= IAP_MaxFirmwarePackSize;
                        data_index += IAP_MaxFirmwarePackSize;
                    }
                    else
                    {
                        FrameData.dorderix_DataBuffer = new byte[data_length];
                        Array.Copy(data, data_index, FrameData.dorderix_DataBuffer, 0, data_length);
                        data_index += data_length;
                        data_length = 0;
                    }
                    // The property serialises the frame header and chunk into the bytes sent on
                    // the wire.
                    byte[] send_dorderix_data = FrameData.DORDERIX_FrameParkageBuffer;
                    mClientTCPIPSendData(send_dorderix_data);
                    string showstring = "写入> [" + send_dorderix_data.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(send_dorderix_data, 0, send_dorderix_data.Length).Replace('-', ' ');
                    SetMyTextBoxValue(showstring);
                    // Disabling before re-enabling restarts tmrRespond's countdown for this
                    // packet. The flag is cleared in between, so a stale reply or tick cannot
                    // release the wait early.
                    ONOFFRespondTimer(false);
                    dorderix_sys_synch_flag = false;
                    ONOFFRespondTimer(true);
                    // Busy-waits while pumping messages, so tmrRespond and UI-thread callbacks can
                    // run. The socket and UDP callbacks set the flag from other threads, which is
                    // why it is volatile.
                    while (!dorderix_sys_synch_flag)
                    {
                        Application.DoEvents();
                    }
                    ONOFFRespondTimer(false);
                    // Stops at the first packet that is not acknowledged ALLOK, including a
                    // timeout; the remaining packets are not sent.
                    if (!dorderix_sys_synch_obj.Equals(DORDERIX_ErrorCode.ALLOK))
                    {
                        return false;
                    }

                }
            }
            catch
            {
                return false;
            }

            // Reports success only when every packet was acknowledged. A missing or failed
            // acknowledgement, or an exception inside the loop, ends the transfer with false.
            return true;
        }
        #endregion

        #region TCP/IP连接设备发送数据

        private bool TCPSendDataToServer(System.Net.IPAddress ip, int iPortNo, byte[] send_dorderix_data)
        {
            // Sends raw bytes to one address without framing and without waiting for a reply.
            this.mClientTCPIPConnectServer(ip, iPortNo);
            Stopwatch waitWatch = Stopwatch.StartNew();
            // The wait is bounded to 2000 ms. The send then goes ahead after the wait, whether or
            // not the socket has connected.
            while ((mClientSocket.IsConnected == false) && (waitWatch.ElapsedMilliseconds < 2000)) //等Client连接上后退出循环,避免死循环
            {
                Application.DoEvents();
            }
            // Sends after the wait even if the socket has not connected, and returns true without
            // checking any acknowledgement.
            mClientTCPIPSendData(send_dorderix_data);
            return true;
        }

        #endregion

        #region 发送并接收数据到目标设备函数
        private bool DORDERIX_DataSend(DORDERIX_PORT port, System.Net.IPAddress ip, int iPortNo,
            ShowAction act, int overtime,
            DORDERIXCommand cmd, byte addr, int all_length, int index, byte[] data)
        {
            // Wraps a single command in one frame, sends it over the chosen transport, waits for
            // the acknowledgement and, on success, decodes the reply. Returns false on a non-ALLOK
            // result, a timeout or any exception.
            DORDERIX_FrameData FrameData = new DORDERIX_FrameData();
            try
            {
                FrameData.dorderix_Addr = addr;
                FrameData.dorderix_cmd = cmd;
                // all_length and index describe the frame's place in a larger transfer.
                // Single-shot callers in this form pass the payload length and 0, or 0 and 0 for
                // the device query.
                FrameData.dorderix_length = (UInt32)all_length;
                FrameData.dorderix_index = (UInt16)index;
                // A null payload, as sent by the device query, gives a frame with size 0.
                if (data == null)
                {
                    FrameData.dorderix_size = 0;
                }
                else
                {
                    FrameData.dorderix_size = (UInt32)(data.Length);
                }
                FrameData.dorderix_DataBuffer = data;
                byte[] send_dorderix_data = FrameData.DORDERIX_FrameParkageBuffer;
                string showstring = "";
                switch (port)
                {
                    case DORDERIX_PORT.port_com:
                        showstring = "<COM:";
                        // Opens the port from the name and baud rate combo boxes if it is closed.
                        // A failure to open throws, and the catch below turns that into false.
                        if (!comport.IsOpen)
                        {
                            this.OpenPort();
                        }
                        // Discarding both buffers before writing keeps leftover bytes from being
                        // read as this command's reply.
                        comport.DiscardOutBuffer();
                        comport.DiscardInBuffer();
                        comport.Write(send_dorderix_data, 0, send_dorderix_data.Length);
                        break;
                    case DORDERIX_PORT.port_net_tcpip:
                        showstring = "<TCPIP:";
                        this.mClientTCPIPConnectServer(ip, iPortNo);
                        //等待连接
                        Stopwatch waitWatch = Stopwatch.StartNew();
                        while ((mClientSocket.IsConnected == false) && (waitWatch.ElapsedMilliseconds < 2000)) //等Client连接上后退出循环,避免死循环
                        {
                            Application.DoEvents();
                        }
                        mClientTCPIPSendData(send_dorderix_data);
                        break;
                    // The UDP path ignores ip and iPortNo; udp_send takes the target from txtIP
                    // and always uses port 10000.
                    case DORDERIX_PORT.port_udp:
                        showstring = "<UDP:";
                        this.udp_send(send_dorderix_data);
                        break;
                }
                showstring += "写入> [" + send_dorderix_data.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(send_dorderix_data, 0, send_dorderix_data.Length).Replace('-', ' ');
                SetMyTextBoxValue(showstring);
                // Same handshake as in DORDERIX_PacketSend. The timer is restarted and the flag
                // cleared, then messages are pumped until a reply handler or the timeout tick sets
                // the flag.
                ONOFFRespondTimer(false);
                dorderix_sys_synch_flag = false;
                ONOFFRespondTimer(true);
                while (!dorderix_sys_synch_flag)
                {
                    Application.DoEvents();
                }
                ONOFFRespondTimer(false);

                // dorderix_sys_synch_obj holds a boxed DORDERIX_ErrorCode, so Equals compares enum
                // values. Only ALLOK goes on to logging and parsing.
                if (dorderix_sys_synch_obj.Equals(DORDERIX_ErrorCode.ALLOK))
                {
                    // The reply payload comes from DORDERIX_RCV_FrameData, which the receive path
                    // filled before it set the flag.
                    RecvDataLog(dorderix_sys_synch_obj, DORDERIX_RCV_FrameData.dorderix_DataBuffer, act);

                    //解析数据
                    this.DORDERIX_DataParse(cmd, DORDERIX_RCV_FrameData.dorderix_DataBuffer);

                    return true;
                }
                else
                    return false;

            }
            catch(Exception)
            {
                return false;
            }
           
        }
        #endregion

        #region 发送数据到目标设备函数
        private bool DORDERIX_DataSend(DORDERIX_PORT port, System.Net.IPAddress ip, int iPortNo,
           ShowAction act, int overtime, byte[] data)
        {
            // Sends data exactly as given and waits for the same acknowledgement handshake. The
            // result in dorderix_sys_synch_obj is not inspected, so true means only that no
            // exception was thrown, even after a timeout.
            try
            {
                string showstring = "";
                switch (port)
                {
                    case DORDERIX_PORT.port_com:
                        showstring = "<COM:";
                        if (!comport.IsOpen)
                        {
                            this.OpenPort();
                        }
                        comport.DiscardOutBuffer();
                        comport.DiscardInBuffer();
                        // Raw data is written directly; a null array here throws and is caught,
                        // giving false.
                        comport.Write(data, 0, data.Length);
                        break;
                    case DORDERIX_PORT.port_net_tcpip:
                        showstring = "<TCPIP:";
                        this.mClientTCPIPConnectServer(ip, iPortNo);
                        //等待连接
                        Stopwatch waitWatch = Stopwatch.StartNew();
                        while ((mClientSocket.IsConnected == false) && (waitWatch.ElapsedMilliseconds < 2000)) //等Client连接上后退出循环,避免死循环
                        {
                            Application.DoEvents();
                        }
                        mClientTCPIPSendData(data);
                        break;
                    case DORDERIX_PORT.port_udp:
                        showstring = "<UDP:";
                        this.udp_send(data);
                        break;
                }
                showstring += "写入> [" + data.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(data, 0, data.Length).Replace('-', ' ');
                SetMyTextBoxValue(showstring);
                ONOFFRespondTimer(false);
                dorderix_sys_synch_flag = false;
                ONOFFRespondTimer(true);
                // Waits while pumping messages, like the framed sender, until a reply handler or
                // tmrRespond sets the flag.
                while (!dorderix_sys_synch_flag)
                {
                    Application.DoEvents();
                }
                ONOFFRespondTimer(false);
            }
            catch(Exception)
            {
                return false;
            }
            
            return true;
        }
        #endregion
        #endregion

        #region 对象构造项填充函数


        //文本区域数据填充
        private Byte[] MessageTextAreaData(byte item, AREA_TYPE area_type, AREA area, COLOR color, ACTION action, byte speed, byte hold_time, FONT font, byte[] data)
        {
            // Builds a 26-byte text area header followed by the text bytes. For example, a 10-byte
            // message gives a 36-byte block whose length field reads 0x24 0x00 0x00 0x00.
            byte[] ret = new byte[data.Length + 26];
            Array.Clear(ret, 0, ret.Length);
            int index = 0;
            ret[index++] = item;//program_item;   
            // The length field at offsets 1-4 is little-endian and counts the whole block, header
            // included.
            ret[index++] = (byte)(ret.Length);//program_item_length;           
            ret[index++] = (byte)(ret.Length >> 8);
            ret[index++] = (byte)(ret.Length >> 16);
            ret[index++] = (byte)(ret.Length >> 24);

            ret[index++] = (byte)area_type;//program_area_type;
            // Position and size are written as 16-bit little-endian values at offsets 6-13; only
            // the low two bytes of each are kept.
            ret[index++] = (byte)(area.x);//program_x;           
            ret[index++] = (byte)(area.x >> 8);
            ret[index++] = (byte)(area.y);//program_y;           
            ret[index++] = (byte)(area.y >> 8);
            ret[index++] = (byte)(area.w);//program_weight;           
            ret[index++] = (byte)(area.w >> 8);
            ret[index++] = (byte)(area.h);//program_height;           
            ret[index++] = (byte)(area.h >> 8);
            ret[index++] = (byte)color;//program_color;

            // Offsets 15-16 are background colour, written as zero.
            ret[index++] = 0;//program_back_color;
            ret[index++] = 0;
            // Action goes at offset 17, offset 18 stays zero, then speed, hold time and font fill
            // offsets 19-21.
            ret[index++] = (byte)action;//program_action;
            ret[index++] = 0;
            ret[index++] = speed;//program_speed;
            ret[index++] = hold_time;//program_hold_time;
            ret[index++] = (byte)font;//program_font;

            // Offsets 22-25 hold the payload length only, with the text copied from offset 26 on.
            ret[index++] = (byte)(data.Length);//data_size;           
            ret[index++] = (byte)(data.Length >> 8);
            ret[index++] = (byte)(data.Length >> 16);
            ret[index++] = (byte)(data.Length >> 24);

            Array.Copy(data, 0, ret, index, data.Length);

            return ret;
        }

        //语音区域数据填充
        private Byte[] MessageVoiceTextAreaData(byte item, AREA_TYPE area_type, byte controltype, int delaytime, byte playtimes, byte[] data)
        {
            // Uses the same 26-byte layout as the text area, but position, size and colour are
            // zeroed. Control type, delay and play count take offsets 16-21.
            byte[] ret = new byte[data.Length + 26];
            Array.Clear(ret, 0, ret.Length);
            int index = 0;
            ret[index++] = item;//program_item;   
            ret[index++] = (byte)(ret.Length);//program_item_length;           
            ret[index++] = (byte)(ret.Length >> 8);
            ret[index++] = (byte)(ret.Length >> 16);
            ret[index++] = (byte)(ret.Length >> 24);

            ret[index++] = (byte)area_type;//program_area_type;

            ret[index++] = 0;//program_x;           
            ret[index++] = 0;
            ret[index++] = 0;//program_y;           
            ret[index++] = 0;
            ret[index++] = 0;//program_weight;           
            ret[index++] = 0;
            ret[index++] = 0;//program_height;           
            ret[index++] = 0;
            ret[index++] = 0;//program_color;

            ret[index++] = 0;//program_back_color;
            ret[index++] = controltype;
            // The delay is a 32-bit little-endian value at offsets 17-20, with the play count at
            // 21.
            ret[index++] = (byte)(delaytime);
            ret[index++] = (byte)(delaytime >> 8);
            ret[index++] = (byte)(delaytime >> 16);
            ret[index++] = (byte)(delaytime >> 24);
            ret[index++] = playtimes;

            ret[index++] = (byte)(data.Length);//data_size;           
            ret[index++] = (byte)(data.Length >> 8);
            ret[index++] = (byte)(data.Length >> 16);
            ret[index++] = (byte)(data.Length >> 24);

            Array.Copy(data, 0, ret, index, data.Length);

            return ret;
        }


        //节目添加区域函数
        private Byte[] AddAreaInfoToProgram(byte programnum, byte programitem, byte programarea_num, ref byte[] program, byte[] areadata)
        {
            // Appends one area block to a program buffer passed by ref. The first call allocates a
            // 25-byte program header plus the area; later calls grow the buffer by the area length
            // and append at the old end.
            int index = 0;
            if (program == null)
            {
                program = new byte[areadata.Length + 24 + 1];
                Array.Clear(program, 0, program.Length);
                // On the first call the area starts right after the 25-byte header.
                index = 24 + 1;
            }
            else
            {
                // The existing bytes are copied into a larger array, leaving room for the new area
                // at offset program.Length.
                byte[] newprogram = new byte[program.Length + areadata.Length];
                index = program.Length;
                Array.Copy(program, newprogram, program.Length);
                program = new byte[newprogram.Length];
                Array.Copy(newprogram, program, program.Length);
            }
            // The header is rewritten on every call, so its length field follows all areas
            // appended so far.
            int programindex = 0;
            program[programindex++] = programnum;
            program[programindex++] = programitem;
            // The length field at offsets 2-5 holds the buffer size minus 1, leaving out the first
            // byte. For example, a 36-byte text area gives a 61-byte program with the field set to
            // 60, and a further 30-byte area makes it 91 and 90.
            program[programindex++] = (byte)(program.Length - 1);//整个节目大小
            program[programindex++] = (byte)((program.Length - 1) >> 8);
            program[programindex++] = (byte)((program.Length - 1) >> 16);
            program[programindex++] = (byte)((program.Length - 1) >> 24);
            program[programindex++] = programarea_num;
            // The last 18 header bytes are only skipped, so they stay zero from allocation.
            programindex += 18;

            // The caller's program reference is replaced by the grown array. btnSendProgram relies
            // on that ref update and ignores the return value.
            Array.Copy(areadata, 0, program, index, areadata.Length);//添加区域数据
            return program;
        }

        //节目区域类型
        private AREA_TYPE ControlTypeToAreaType(byte value)
        {
            // Maps a combo index to an area type. Any value other than 0 or 1 keeps the text
            // default.
            AREA_TYPE area_type = AREA_TYPE.AREA_TXT;

            switch (value)
            {
                case 0:
                    area_type = AREA_TYPE.AREA_TXT;
                    break;
                case 1:
                    area_type = AREA_TYPE.AREA_TIM;
                    break;

            }

            return area_type;
        }
        //节目颜色类型
        private COLOR ControlTypeToColor(byte value)
        {
            // Maps combo indexes 0-6 to colours. Any other value, including -1 cast to 255, stays
            // red.
            COLOR color = COLOR.RED;

            switch (value)
            {
                case 0:
                    color = COLOR.RED;
                    break;
                case 1:
                    color = COLOR.GREEN;
                    break;
                case 2:
                    color = COLOR.YELLOW;
                    break;
                case 3:
                    color = COLOR.BLUE;
                    break;
                case 4:
                    color = COLOR.Purple;
                    break;
                case 5:
                    color = COLOR.Cyan;
                    break;
                case 6:
                    color = COLOR.White;
                    break;
            }

            return color;
        }
        //动作类型
        private ACTION ControlTypeToAction(byte value)
        {
            // Maps combo indexes 0-9 to display actions. Any other value stays ACTION_HOLD.
            ACTION action = ACTION.ACTION_HOLD;

            switch (value)
            {
                case 0:
                    action = ACTION.ACTION_HOLD;
                    break;
                case 1:
                    action = ACTION.ACTION_MOVE_UP;
                    break;
                case 2:
                    action = ACTION.ACTION_MOVE_DOWN;
                    break;
                case 3:
                    action = ACTION.ACTION_MOVE_LEFT;
                    break;
                case 4:
                    action = ACTION.ACTION_MOVE_RIGHT;
                    break;
                case 5:
                    action = ACTION.ACTION_MOVE_CUP;
                    break;
                case 6:
                    action = ACTION.ACTION_MOVE_CDOWN;
                    break;
                case 7:
                    action = ACTION.ACTION_MOVE_CLEFT;
                    break;
                case 8:
                    action = ACTION.ACTION_MOVE_CRIGHT;
                    break;
                case 9:
                    action = ACTION.ACTION_MOVE_FLASH;
                    break;

            }

            return action;
        }

        private DORDERIX_PORT ControlPortValue()
        {
            // Transport chosen by the port combo: 0 serial, 1 TCP, 2 UDP. No selection or any
            // other index falls back to TCP.
            DORDERIX_PORT ret = DORDERIX_PORT.port_net_tcpip;
            switch (cB_DORDERIX_Port.SelectedIndex)
            {
                case 0:
                    ret = DORDERIX_PORT.port_com;
                    break;
                case 1:
                    ret = DORDERIX_PORT.port_net_tcpip;
                    break;
                case 2:
                    ret = DORDERIX_PORT.port_udp;
                    break;
            }
            return ret;
        }

        //节目区域中的字体大小类型
        private FONT ControlTypeToFont(byte value)
        {
            // Maps combo indexes 0-2 to fonts. Every other value uses Font_16.
            FONT value_font = FONT.Font_16;

            switch (value)
            {
                case 0:
                    value_font = FONT.Font_16;
                    break;
                case 1:
                    value_font = FONT.Font_16B;
                    break;
                case 2:
                    value_font = FONT.Font_32;
                    break;

                default:
                    value_font = FONT.Font_16;
                    break;
            }

            return value_font;
        }

        #endregion
        #endregion

        #region 窗体与通讯
        /// <summary>
        /// Size of the serial reply buffer. DORDERIX_ReceviceProtocolDataDecode reports a longer
        /// pending reply as a frame length error.
        /// </summary>
        private const int MaxReceveDataBufferLength = 256;
        /// <summary>
        /// Chunk size DORDERIX_PacketSend uses when splitting a file into frames.
        /// </summary>
        private const int IAP_MaxFirmwarePackSize = 1024;
        /// <summary>
        /// Device info by slot. The slot number is both the list row position and column 0's text,
        /// so it also bounds how many devices can be recorded.
        /// </summary>
        private devicepar[] displaydeviceinfo = new devicepar[256];
        private int device_index = 0;
        private int subindex = 0;
        /// <summary>
        /// Holds the most recent parsed reply and is overwritten by every reply handler.
        /// DORDERIX_DataSend reads its payload after the wait ends.
        /// </summary>
        private DORDERIX_FrameData DORDERIX_RCV_FrameData = new DORDERIX_FrameData();
        /// <summary>
        /// Set from the TCP client callback, the UDP receive thread and the timer ticks, and polled
        /// by the send loops.
        /// </summary>
        private volatile bool dorderix_sys_synch_flag = false;
        /// <summary>
        /// Result of the last exchange, as a boxed DORDERIX_ErrorCode. It is ALLOK or TimeOut when
        /// the flag is set by the code shown.
        /// </summary>
        private object dorderix_sys_synch_obj;
        private AsynchronousClient mClientSocket;

        public frmTerminal()
        {
            // Fills the port and command lists, selects TCP as the default transport and selects
            // the first entry of the program option combos.
            InitializeComponent();
            cmbPortName.Items.AddRange(SerialPort.GetPortNames());
            foreach (DORDERIXCommand cmd in Enum.GetValues(typeof(DORDERIXCommand)))
            {
                cmbCommand.Items.Add(cmd);
            }
            cB_DORDERIX_Port.SelectedIndex = 1;
            cmbCommand.SelectedIndex = cmbAreaType.SelectedIndex = cmbColor.SelectedIndex = cmbAction.SelectedIndex = cmbFont.SelectedIndex = 0;
        }

        private void SetMyTextBoxValue(string text)
        {
            // Socket and UDP callbacks log from non-UI threads, so the call is re-posted through
            // Invoke onto the control's thread.
            if (rtfTerminal.InvokeRequired)
            {
                rtfTerminal.Invoke(new Action<string>(SetMyTextBoxValue), text);
            }
            else
            {
                rtfTerminal.AppendText(text + Environment.NewLine);
            }
        }

        private void OpenPort()
        {
            comport.PortName = cmbPortName.Text;
            // Convert.ToInt32 throws on non-numeric baud text, as Open does on an invalid or busy
            // port.
            comport.BaudRate = Convert.ToInt32(cmbBaudRate.Text);
            comport.Open();
        }

        //Mono 不触发 DataReceived，串口应答由定时器查询
        private void tmrComPoll_Tick(object sender, EventArgs e)
        {
            // Drains pending serial bytes each tick, one frame per call. Each decode sleeps 300 ms
            // on the UI thread, and the error buffer returned through rData is dropped.
            byte[] rData = null;
            while (comport.IsOpen && comport.BytesToRead > 0)
            {
                DORDERIX_ReceviceProtocolDataDecode(ref rData);
            }
        }

        private void mClientTCPIPConnectServer(IPAddress ip, int iPortNo)
        {
            IPEndPoint remote = new IPEndPoint(ip, iPortNo);
            // Keeps the current client only when it is connected to the same endpoint. Otherwise
            // it is closed and replaced, and each new client gets one subscription to the reply
            // handler.
            if (mClientSocket != null && mClientSocket.IsConnected && mClientSocket.RemoteEndPoint.Equals(remote))
            {
                return;
            }
            if (mClientSocket != null)
            {
                mClientSocket.Close();
            }
            mClientSocket = new AsynchronousClient(remote);
            mClientSocket.DataReceived += DORDERIX_NetDataReceived;
        }

        private void mClientTCPIPSendData(byte[] data)
        {
            mClientSocket.Send(data, 2000);
        }

        private void udp_send(byte[] data)
        {
            // A new UdpClient is created per send. The datagram goes to the IP typed in txtIP on
            // port 10000.
            UdpClient udp = new UdpClient();
            udp.Client.ReceiveTimeout = 2000;
            udp.Send(data, data.Length, txtIP.Text, 10000);
            // A background thread waits for a single reply datagram. A receive timeout after 2000
            // ms throws, is swallowed, and the client is closed, so the sender's wait ends through
            // tmrRespond.
            new Thread(() =>
            {
                try
                {
                    IPEndPoint remote = null;
                    DORDERIX_NetDataReceived(udp.Receive(ref remote));
                }
                catch (Exception) { }
                udp.Close();
            }) { IsBackground = true }.Start();
        }

        //TCP/IP 与 UDP 的应答
        private void DORDERIX_NetDataReceived(byte[] data)
        {
            // Runs on the socket or UDP thread. Any reply is parsed into the shared frame and
            // logged.
            DORDERIX_RCV_FrameData.dorderix_FramePrase(data);
            SetMyTextBoxValue("<接收> [" + data.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(data).Replace('-', ' '));
            if (DORDERIX_RCV_FrameData.dorderix_ErrorCode == DORDERIX_ErrorCode.ALLOK)
            {
                // The result is stored before the flag is raised, so a sender released by the flag
                // reads ALLOK. Non-ALLOK replies leave the flag clear until the timeout tick.
                dorderix_sys_synch_obj = DORDERIX_ErrorCode.ALLOK;
                dorderix_sys_synch_flag = true;
            }
        }

        private void ONOFFRespondTimer(bool on)
        {
            // Setting Enabled false and then true restarts the interval, and the interval is the
            // deadline for each reply.
            tmrRespond.Enabled = on;
        }

        private void tmrRespond_Tick(object sender, EventArgs e)
        {
            // Stops itself so it fires only once per wait. TimeOut is written before the flag, so
            // the released sender sees the timeout result.
            tmrRespond.Stop();
            dorderix_sys_synch_obj = DORDERIX_ErrorCode.TimeOut;
            SetMyTextBoxValue("应答超时");
            dorderix_sys_synch_flag = true;
        }

        private void RecvDataLog(object result, byte[] data, ShowAction act)
        {
            // Logs the result code, payload length and payload bytes as space-separated hex.
            SetMyTextBoxValue("<" + result.ToString() + "> [" + data.Length.ToString() + "]" + Environment.NewLine + BitConverter.ToString(data).Replace('-', ' '));
        }

        private void DeviceConfigScanListConfig(byte scantype)
        {
            // The scan type byte is used directly as the list index; a value past the list's end
            // throws.
            listBox_ScanType.SelectedIndex = scantype;
        }

        private static byte[] HexTextToBytes(string text)
        {
            // Spaces are removed and the rest is read in pairs as hex. For example, "01 A2 ff"
            // gives {0x01, 0xA2, 0xFF}; an odd last character is dropped, and a non-hex pair
            // throws FormatException.
            string hex = text.Replace(" ", "");
            byte[] ret = new byte[hex.Length / 2];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return ret;
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // The next free row number becomes the slot for the reply. DORDERIX_DataParse relies
            // on this to store the device and place its new row.
            device_index = listView_Devicelist.Items.Count;
            // Queries the IP in txtIP on port 10000 with an empty payload, over the transport
            // chosen in the combo.
            DORDERIX_DataSend(ControlPortValue(), IPAddress.Parse(txtIP.Text), 10000, ShowAction.SHOW_LOG, 2000, DORDERIXCommand.DORDERIX_CMD_CHECK_DEVICE, 0, 0, 0, null);
        }

        private void btnSendCmd_Click(object sender, EventArgs e)
        {
            // Frames the hex text with the selected command, using the payload length as the total
            // length and 0 as the packet index, for each checked device.
            byte[] data = HexTextToBytes(txtSendData.Text);
            DORDERIX_DeviceListDataSend(ShowAction.SHOW_LOG, 2000, (DORDERIXCommand)cmbCommand.SelectedItem, 0, data.Length, 0, data);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Sends the hex bytes unframed to each checked device and waits for an
            // acknowledgement.
            DORDERIX_DeviceListDataSend(ShowAction.SHOW_LOG, 2000, HexTextToBytes(txtSendData.Text));
        }

        private void btnSendDirect_Click(object sender, EventArgs e)
        {
            // Sends the hex bytes unframed to txtIP and does not wait for a reply.
            TCPSendDataToServer(IPAddress.Parse(txtIP.Text), 10000, HexTextToBytes(txtSendData.Text));
        }

        private void btnSendProgram_Click(object sender, EventArgs e)
        {
            // Code page 936 is GB2312, so Chinese text is encoded as the device expects.
            Encoding gb2312 = Encoding.GetEncoding(936);
            // One area for text, or two when voice text is also present. The count is written into
            // the header before any area is added.
            byte areanum = (byte)(txtVoice.Text.Length > 0 ? 2 : 1);
            byte[] program = null;
            //区域为第一个勾选屏的整屏
            AREA area = new AREA();
            // The text area spans the first checked device's stored width and height, read from
            // the slot equal to that row's index. With no checked row they keep their initial
            // values.
            if (listView_Devicelist.CheckedIndices.Count > 0)
            {
                area.w = displaydeviceinfo[listView_Devicelist.CheckedIndices[0]].DisplayWidth;
                area.h = displaydeviceinfo[listView_Devicelist.CheckedIndices[0]].DisplayHeight;
            }
            byte[] textarea = MessageTextAreaData(1, ControlTypeToAreaType((byte)cmbAreaType.SelectedIndex), area,
                ControlTypeToColor((byte)cmbColor.SelectedIndex), ControlTypeToAction((byte)cmbAction.SelectedIndex),
                (byte)numSpeed.Value, (byte)numHoldTime.Value, ControlTypeToFont((byte)cmbFont.SelectedIndex), gb2312.GetBytes(txtMessage.Text));
            // The text area is item 1 and is always added; the voice area, item 2, follows only
            // when voice text exists.
            AddAreaInfoToProgram(1, 1, areanum, ref program, textarea);
            if (txtVoice.Text.Length > 0)
            {
                // Voice area with control type 0, no delay and one play.
                AddAreaInfoToProgram(1, 1, areanum, ref program, MessageVoiceTextAreaData(2, AREA_TYPE.AREA_VOICE, 0, 0, 1, gb2312.GetBytes(txtVoice.Text)));
            }
            // The check box chooses between instant and general message commands.
            DORDERIXCommand cmd = chkInstant.Checked ? DORDERIXCommand.DORDERIX_CMD_INT_MESSAGE : DORDERIXCommand.DORDERIX_CMD_GEN_MESSAGE;
            DORDERIX_DeviceListDataSend(ShowAction.SHOW_LOG, 2000, cmd, 0, program.Length, 0, program);
        }

        private void btnSendFile_Click(object sender, EventArgs e)
        {
            // Reads the whole chosen file and sends it to each checked device in turn as 1024-byte
            // frames, using the command selected in the combo. The per-device results are not
            // checked.
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            byte[] data = File.ReadAllBytes(dialog.FileName);
            foreach (int i in listView_Devicelist.CheckedIndices)
            {
                IPAddress ip = IPAddress.Parse(listView_Devicelist.Items[i].SubItems[1].Text);
                DORDERIX_PacketSend(DORDERIX_PORT.port_net_tcpip, ip, 10000, ShowAction.SHOW_LOG, 2000, (DORDERIXCommand)cmbCommand.SelectedItem, 0, data);
            }
        }
        #endregion
    }
}
