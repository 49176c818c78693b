using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NorroLin.Network
{
    public delegate void DataReceivedDelegate(byte[] data);

    /// <summary>
    /// Receives the UDP datagrams sent to a local port. DataReceived is raised once per datagram,
    /// on a background thread.
    /// </summary>
    public class UdpUniCastReceiver
    {
        private readonly int port;
        private readonly object m_lock = new object();
        private UdpClient client;
        private Thread thread;

        public event DataReceivedDelegate DataReceived;

        public UdpUniCastReceiver(int port)
        {
            this.port = port;
        }

        /// <summary>
        /// Binds the port on every local address and starts receiving. Does nothing if already
        /// started; throws SocketException if the port can't be bound.
        /// </summary>
        public void Start()
        {
            lock (m_lock)
            {
                if (client != null)
                    return;
                client = new UdpClient(port);
                thread = new Thread(ReceiveLoop);
                thread.IsBackground = true;
                thread.Name = "UdpUniCastReceiver:" + port;
                thread.Start(client);
            }
        }

        /// <summary>
        /// Closes the socket and waits for the receive thread to end (unless called from a
        /// DataReceived handler). Does nothing if not started.
        /// </summary>
        public void Stop()
        {
            UdpClient c;
            Thread t;
            lock (m_lock)
            {
                c = client;
                t = thread;
                client = null;
                thread = null;
            }
            if (c == null)
                return;
            c.Close();
            if (t != Thread.CurrentThread)
                t.Join();
        }

        private void ReceiveLoop(object state)
        {
            var c = (UdpClient)state;
            var remote = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] data;
                try
                {
                    data = c.Receive(ref remote);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    // Closing the client ends the blocking receive with a socket error; other
                    // errors only lose the datagram in hand.
                    lock (m_lock)
                    {
                        if (client != c)
                            return;
                    }
                    continue;
                }

                var handler = DataReceived;
                if (handler != null)
                    handler(data);
            }
        }
    }
}
