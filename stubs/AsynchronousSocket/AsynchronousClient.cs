// Stand-in for the AsynchronousSocket TCP client library the form was written against: a small real
// TCP client that connects in the background, sends, raises the bytes it receives, and closes.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AsynchronousSocket
{
    public class AsynchronousClient
    {
        private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private readonly ManualResetEvent connectDone = new ManualResetEvent(false);
        private readonly byte[] buffer = new byte[4096];

        public event Action<byte[]> DataReceived;

        public IPEndPoint RemoteEndPoint { get; private set; }

        public bool IsConnected { get; private set; }

        public AsynchronousClient(IPEndPoint remote)
        {
            RemoteEndPoint = remote;
            socket.BeginConnect(remote, ConnectCallback, null);
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                socket.EndConnect(ar);
                IsConnected = true;
                socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveCallback, null);
            }
            catch (Exception) { }
            connectDone.Set();
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                int n = socket.EndReceive(ar);
                if (n > 0)
                {
                    byte[] data = new byte[n];
                    Array.Copy(buffer, data, n);
                    DataReceived?.Invoke(data);
                    socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveCallback, null);
                    return;
                }
            }
            catch (Exception) { }
            IsConnected = false;
        }

        //连接中的发送等待连接结束(最多 timeout 毫秒)，未连接则不发送
        public void Send(byte[] data, int timeout)
        {
            connectDone.WaitOne(timeout);
            if (IsConnected)
            {
                socket.Send(data);
            }
        }

        public void Close()
        {
            IsConnected = false;
            socket.Close();
        }
    }
}
