// Stand-in for an LED screen controller card (a device): it listens on TCP and UDP port 10000 of an
// address, and on a serial line when given its path, reads frames with the project's own
// DORDERIX_LedSDKLib, prints one line for each frame it gets and answers it as a card does.
// Usage: LedCard [address] [serial line] [--mac 02.00.7F.00.00.01] [--width 128] [--height 32] [--scan 4] [--ver LEDCARD-1.0]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DORDERIX_LedSDKLib;

namespace LedCard
{
    class Program
    {
        static IPAddress address;
        static byte[] mac;
        static UInt16 width, height;
        static byte scan;
        static string version;

        static void Main(string[] args)
        {
            List<string> plain = new List<string>();
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("--")) options[args[i].Substring(2)] = args[++i];
                else plain.Add(args[i]);
            }
            address = IPAddress.Parse(plain.Count > 0 ? plain[0] : "127.0.0.1");
            byte[] ip = address.GetAddressBytes();
            string macText = options.ContainsKey("mac") ? options["mac"] : "02.00." + BitConverter.ToString(ip).Replace('-', '.');
            mac = macText.Split('.').Select(part => Convert.ToByte(part, 16)).ToArray();
            width = UInt16.Parse(options.ContainsKey("width") ? options["width"] : "128");
            height = UInt16.Parse(options.ContainsKey("height") ? options["height"] : "32");
            scan = Byte.Parse(options.ContainsKey("scan") ? options["scan"] : "4");
            version = options.ContainsKey("ver") ? options["ver"] : "LEDCARD-1.0";

            TcpListener listener = new TcpListener(address, 10000);
            listener.Start();
            UdpClient udp = new UdpClient(new IPEndPoint(address, 10000));
            new Thread(() => ServeUdp(udp)) { IsBackground = true }.Start();
            if (plain.Count > 1)
            {
                FileStream input = new FileStream(plain[1], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                FileStream output = new FileStream(plain[1], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                new Thread(() => Serve(input, output, "COM")) { IsBackground = true }.Start();
            }
            Console.WriteLine("card " + address + " MAC " + macText + " listening on TCP/UDP port 10000" + (plain.Count > 1 ? " and " + plain[1] : ""));
            while (true)
            {
                NetworkStream stream = listener.AcceptTcpClient().GetStream();
                new Thread(() => Serve(stream, stream, "TCP")) { IsBackground = true }.Start();
            }
        }

        static void Serve(Stream input, Stream output, string via)
        {
            List<byte> pending = new List<byte>();
            byte[] buffer = new byte[4096];
            try
            {
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.AddRange(buffer.Take(n));
                    foreach (byte[] reply in Handle(pending, via))
                    {
                        output.Write(reply, 0, reply.Length);
                        output.Flush();
                    }
                }
            }
            catch (IOException) { }
        }

        static void ServeUdp(UdpClient udp)
        {
            while (true)
            {
                IPEndPoint remote = null;
                byte[] datagram = udp.Receive(ref remote);
                foreach (byte[] reply in Handle(new List<byte>(datagram), "UDP"))
                {
                    udp.Send(reply, reply.Length, remote);
                }
            }
        }

        //取出完整的帧并应答，不成帧的字节打印后丢弃，不完整的帧留待后续字节
        static List<byte[]> Handle(List<byte> pending, string via)
        {
            List<byte[]> replies = new List<byte[]>();
            while (pending.Count > 0)
            {
                DORDERIX_FrameData frame = new DORDERIX_FrameData();
                DORDERIX_ErrorCode code = frame.dorderix_FramePrase(pending.ToArray());
                if (code == DORDERIX_ErrorCode.FrameLengthError && pending[0] == 0xA5 && (pending.Count < 2 || pending[1] == 0x5A))
                {
                    break;
                }
                if (code != DORDERIX_ErrorCode.ALLOK)
                {
                    int skip = pending.IndexOf(0xA5, 1);
                    skip = skip < 0 ? pending.Count : skip;
                    Console.WriteLine(via + " raw " + BitConverter.ToString(pending.GetRange(0, skip).ToArray()).Replace('-', ' '));
                    pending.RemoveRange(0, skip);
                    continue;
                }
                pending.RemoveRange(0, DORDERIX_FrameData.HeadLength + (int)frame.dorderix_size + 1);
                Console.WriteLine(via + " frame cmd " + frame.dorderix_cmd + " index " + frame.dorderix_index + " length " + frame.dorderix_length
                    + " size " + frame.dorderix_size + " data " + BitConverter.ToString(frame.dorderix_DataBuffer).Replace('-', ' '));
                replies.Add(Reply(frame));
            }
            return replies;
        }

        static byte[] Reply(DORDERIX_FrameData request)
        {
            DORDERIX_FrameData reply = new DORDERIX_FrameData();
            reply.dorderix_Addr = request.dorderix_Addr;
            reply.dorderix_cmd = request.dorderix_cmd;
            reply.dorderix_index = request.dorderix_index;
            bool query = request.dorderix_cmd == DORDERIXCommand.DORDERIX_CMD_CHECK_DEVICE || request.dorderix_cmd == DORDERIXCommand.DORDERIX_CMD_CHECK_DEVICE1;
            reply.dorderix_DataBuffer = query ? DeviceData() : new byte[0];
            reply.dorderix_length = reply.dorderix_size = (UInt32)reply.dorderix_DataBuffer.Length;
            return reply.DORDERIX_FrameParkageBuffer;
        }

        //宽 高 颜色 保留 OE 数据类型 保留2 波特率 485地址 保留2 扫描方式 保留5 IP 网关 掩码 MAC 版本16
        static byte[] DeviceData()
        {
            byte[] data = new byte[54];
            byte[] ip = address.GetAddressBytes();
            data[0] = (byte)width;
            data[1] = (byte)(width >> 8);
            data[2] = (byte)height;
            data[3] = (byte)(height >> 8);
            data[14] = scan;
            ip.CopyTo(data, 20);
            new byte[] { ip[0], ip[1], ip[2], 1 }.CopyTo(data, 24);
            new byte[] { 255, 255, 255, 0 }.CopyTo(data, 28);
            mac.CopyTo(data, 32);
            System.Text.Encoding.ASCII.GetBytes(version).CopyTo(data, 38);
            return data;
        }
    }
}
