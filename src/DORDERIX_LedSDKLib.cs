/*
 * Packs and parses the byte frames of a serial/network protocol for an LED controller card, and
 * defines the byte codes and settings that travel in them. To send, a caller fills the public
 * fields of DORDERIX_FrameData and reads DORDERIX_FrameParkageBuffer to get the bytes. To receive,
 * a caller passes a byte buffer to dorderix_FramePrase, reads the returned code, and uses the
 * fields only when the code is ALLOK. Packing and parsing share the private FrameCheck sum, so
 * both sides agree on which bytes the check byte covers.
 */
using System;

namespace DORDERIX_LedSDKLib
{
    #region 协议类型

    //命令字节
    public enum DORDERIXCommand : byte
    {
        /// <summary>
        /// Only the first value is fixed, and each later name takes the next byte, so
        /// DORDERIX_CMD_CHECK_DEVICE1 is 0x02 and DORDERIX_CMD_TIME_ONOFF_DISPLAY is 0x16;
        /// inserting or reordering a name changes the byte sent for every name after it.
        /// </summary>
        DORDERIX_CMD_CHECK_DEVICE = 0x01,
        DORDERIX_CMD_CHECK_DEVICE1,
        DORDERIX_CMD_CONFIG,
        DORDERIX_CMD_SETTING,
        DORDERIX_CMD_SACNLINE,
        DORDERIX_CMD_TIME,
        DORDERIX_CMD_REALAY_CONTROL,
        DORDERIX_CMD_LIGHT_SETTING,
        DORDERIX_CMD_NET_SETTING,
        DORDERIX_CMD_COM_SETTING,
        DORDERIX_CMD_FONTFILE_16CH_UPDATE,
        DORDERIX_CMD_FONTFILE_16EN_UPDATE,
        DORDERIX_CMD_FONTFILE_32CH_UPDATE,
        DORDERIX_CMD_FONTFILE_32EN_UPDATE,
        DORDERIX_CMD_FIRMWARE_UPDATE,
        DORDERIX_CMD_FONTFILE_24EN_UPDATE,
        DORDERIX_CMD_FONTFILE_24CH_UPDATE,
        DORDERIX_CMD_GEN_MESSAGE,
        DORDERIX_CMD_INT_MESSAGE,
        DORDERIX_CMD_STOP_INT_MESSAGE,
        DORDERIX_TEST_MODE,
        DORDERIX_CMD_TIME_ONOFF_DISPLAY
    }

    public enum DORDERIX_ErrorCode
    {
        ALLOK,
        FrameLengthError,
        FrameCheckError,
        TimeOut
    }

    public enum DORDERIX_PORT
    {
        port_com,
        port_net_tcpip,
        port_udp
    }

    public enum AREA_TYPE : byte
    {
        AREA_TXT = 0,
        AREA_TIM = 1,
        AREA_VOICE = 2
    }

    public enum COLOR : byte
    {
        RED,
        GREEN,
        YELLOW,
        BLUE,
        Purple,
        Cyan,
        White
    }

    public enum ACTION : byte
    {
        ACTION_HOLD,
        ACTION_MOVE_UP,
        ACTION_MOVE_DOWN,
        ACTION_MOVE_LEFT,
        ACTION_MOVE_RIGHT,
        ACTION_MOVE_CUP,
        ACTION_MOVE_CDOWN,
        ACTION_MOVE_CLEFT,
        ACTION_MOVE_CRIGHT,
        ACTION_MOVE_FLASH
    }

    public enum FONT : byte
    {
        Font_16,
        Font_16B,
        Font_32
    }

    public enum ShowAction
    {
        SHOW_LOG
    }

    //显示区域
    public struct AREA
    {
        public int x;
        public int y;
        public int w;
        public int h;
    }

    //控制卡参数
    public class devicepar
    {
        public int deviceindex;
        public UInt16 DisplayWidth;
        public UInt16 DisplayHeight;
        public byte DisplayColor;
        public byte OEType;
        public byte DataType;
        public byte USARTBaudrate;
        public byte RS485ID;
        public byte ScanType;
        public string IPAddr;
        public string Gateway;
        public string Submark;
        public string MACAddr;
        public string Ver;
    }

    #endregion

    #region 数据帧

    /// <summary>
    /// One frame: A5 5A | addr | cmd | length (4) | index (2) | size (4) | data | check, little-endian,
    /// the check being the low byte of the sum from addr to the end of the data.
    /// </summary>
    public class DORDERIX_FrameData
    {
        /// <summary>
        /// Two sync bytes, addr, cmd, 4 length bytes, 2 index bytes and 4 size bytes make 14, so a
        /// whole frame is HeadLength + size + 1 bytes, e.g. 18 for 3 data bytes.
        /// </summary>
        public const int HeadLength = 14;

        public byte dorderix_Addr;
        public DORDERIXCommand dorderix_cmd;
        /// <summary>
        /// Written and read as is; neither packing nor parsing ties it to dorderix_size, which
        /// alone decides how many data bytes are framed.
        /// </summary>
        public UInt32 dorderix_length;
        public UInt16 dorderix_index;
        public UInt32 dorderix_size;
        /// <summary>
        /// When packing, this must hold at least dorderix_size bytes or Array.Copy throws; with
        /// size 0 it is never read and may be null.
        /// </summary>
        public byte[] dorderix_DataBuffer;
        public DORDERIX_ErrorCode dorderix_ErrorCode;

        //打包成一帧
        public byte[] DORDERIX_FrameParkageBuffer
        {
            get
            {
                // A new array is built on every read of the property, so later field changes show
                // up in the next read.
                byte[] ret = new byte[HeadLength + dorderix_size + 1];
                int index = 0;
                ret[index++] = 0xA5;
                ret[index++] = 0x5A;
                ret[index++] = dorderix_Addr;
                ret[index++] = (byte)dorderix_cmd;
                // Multi-byte fields go out low byte first, and the parser reads them back with
                // BitConverter in host byte order, so the two agree on little-endian machines.
                ret[index++] = (byte)(dorderix_length);
                ret[index++] = (byte)(dorderix_length >> 8);
                ret[index++] = (byte)(dorderix_length >> 16);
                ret[index++] = (byte)(dorderix_length >> 24);
                ret[index++] = (byte)(dorderix_index);
                ret[index++] = (byte)(dorderix_index >> 8);
                ret[index++] = (byte)(dorderix_size);
                ret[index++] = (byte)(dorderix_size >> 8);
                ret[index++] = (byte)(dorderix_size >> 16);
                ret[index++] = (byte)(dorderix_size >> 24);
                if (dorderix_size > 0)
                {
                    Array.Copy(dorderix_DataBuffer, 0, ret, index, dorderix_size);
                }
                // The check is taken only after the data is copied in, because it covers the data
                // as well as the header from byte 2 on.
                ret[ret.Length - 1] = FrameCheck(ret, (int)dorderix_size);
                return ret;
            }
        }

        //解析一帧，buf 可以比帧长
        public DORDERIX_ErrorCode dorderix_FramePrase(byte[] buf)
        {
            // Starting at FrameLengthError means that a buffer with a good sync but fewer bytes
            // than its declared size needs falls through both branches below and reports
            // FrameLengthError, which tells a caller to wait for more bytes.
            dorderix_ErrorCode = DORDERIX_ErrorCode.FrameLengthError;
            if (buf.Length < HeadLength)
            {
                return dorderix_ErrorCode;
            }
            // Safe to read here because the length test above guarantees the 14 header bytes; it
            // is read before the sync test so that the length test below can use it.
            UInt32 size = BitConverter.ToUInt32(buf, 10);
            if (buf[0] != 0xA5 || buf[1] != 0x5A)
            {
                dorderix_ErrorCode = DORDERIX_ErrorCode.FrameCheckError;
            }
            else if (buf.Length >= (long)HeadLength + size + 1)
            {
                // The comparison above is done in long, so a size near UInt32.MaxValue cannot wrap
                // and pass; the check byte sits right after the data, and bytes past it are
                // ignored, e.g. a 20-byte buffer with size 3 compares byte 17 and leaves bytes 18
                // and 19.
                dorderix_ErrorCode = FrameCheck(buf, (int)size) == buf[HeadLength + size] ? DORDERIX_ErrorCode.ALLOK : DORDERIX_ErrorCode.FrameCheckError;
            }
            // On any error the fields keep whatever they held before, so stale values remain
            // visible if the code is not checked.
            if (dorderix_ErrorCode == DORDERIX_ErrorCode.ALLOK)
            {
                dorderix_Addr = buf[2];
                dorderix_cmd = (DORDERIXCommand)buf[3];
                dorderix_length = BitConverter.ToUInt32(buf, 4);
                dorderix_index = BitConverter.ToUInt16(buf, 8);
                dorderix_size = size;
                // The data is copied out, so later changes to buf do not reach this frame.
                dorderix_DataBuffer = new byte[size];
                Array.Copy(buf, HeadLength, dorderix_DataBuffer, 0, size);
            }
            return dorderix_ErrorCode;
        }

        /// <summary>
        /// Adds the bytes from index 2 up to the end of the data into a byte, so the sum wraps at
        /// 256, e.g. 0x80 + 0x90 leaves 0x10; the sync bytes and the check byte itself are left
        /// out.
        /// </summary>
        private static byte FrameCheck(byte[] frame, int size)
        {
            byte sum = 0;
            for (int i = 2; i < HeadLength + size; i++)
            {
                sum += frame[i];
            }
            return sum;
        }
    }

    #endregion
}
