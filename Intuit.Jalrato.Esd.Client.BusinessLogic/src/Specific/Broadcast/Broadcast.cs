/*
 * Lets update clients on one local network find each other over UDP. A BroadcastListener binds a
 * UdpClient and, once Start runs, loops on a background thread: it deserializes each datagram into
 * a BroadcastMessage, gives it to the first handler whose CanHandle accepts it, and sends any
 * non-null answer back to the sender's endpoint. The static Send sends one request from a free
 * local port and collects replies with the same TransactionId until its timeout ends. Both sides
 * turn messages into bytes and back with the same BinaryFormatter pair, ToBytes and FromBytes, and
 * each message travels as one datagram.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Intuit.Jalrato.Esd.Client.Common.Logging;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast
{
    /// <summary>
    /// A request or response between update clients on the local network, sent as one UDP
    /// datagram (binary serialized). A response carries its request's TransactionId.
    /// </summary>
    [Serializable]
    public abstract class BroadcastMessage
    {
        protected BroadcastMessage()
        {
            // Set in the base constructor, so every request and response carries the name of the
            // machine that built it.
            MachineName = Environment.MachineName;
        }

        public string MachineName { get; private set; }
        /// <summary>
        /// Send keeps only replies whose id equals the request's, so a handler must copy the
        /// request's id onto its answer; two null ids also count as equal.
        /// </summary>
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// Answers the broadcast requests it can handle; a null answer sends no reply.
    /// </summary>
    public interface IBroadcastMessageHandler
    {
        bool CanHandle(BroadcastMessage message);
        BroadcastMessage Handle(BroadcastMessage message);
    }

    /// <summary>
    /// Receives broadcast requests on a UDP port (joining the multicast group when one is given),
    /// hands each to the first handler that can handle it and sends its answer back to the sender.
    /// </summary>
    public class BroadcastListener : IDisposable
    {
        private static readonly ClientLogger sLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UdpClient mClient;
        private readonly IBroadcastMessageHandler[] mHandlers;

        /// <summary>
        /// The constructor binds the port, so a port already in use fails here and not in Start;
        /// handlers are tried in the order given.
        /// </summary>
        public BroadcastListener(IPEndPoint localEndPoint, IPAddress groupAddress, params IBroadcastMessageHandler[] handlers)
        {
            mHandlers = handlers;
            mClient = new UdpClient(localEndPoint);
            if (groupAddress != null)
            {
                mClient.JoinMulticastGroup(groupAddress);
            }
        }

        public IPEndPoint LocalEndPoint
        {
            get { return (IPEndPoint)mClient.Client.LocalEndPoint; }
        }

        public void Start()
        {
            // The background thread does not keep the process alive; the loop stops only when
            // Dispose closes the client.
            new Thread(Listen) { IsBackground = true, Name = "BroadcastListener" }.Start();
        }

        public void Dispose()
        {
            mClient.Close();
        }

        private void Listen()
        {
            while (true)
            {
                // Receive fills this with the datagram's source, and the reply goes back to that
                // endpoint.
                IPEndPoint sender = null;
                byte[] datagram;
                try
                {
                    datagram = mClient.Receive(ref sender);
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    // Closing the client makes the blocked Receive throw one of these, which ends
                    // the thread; any other socket error ends it too.
                    return;
                }
                // Failures while handling one datagram are logged and the loop goes on, so a bad
                // message or a throwing handler does not stop the listener.
                try
                {
                    BroadcastMessage request = FromBytes(datagram);
                    IBroadcastMessageHandler handler = Array.Find(mHandlers, h => h.CanHandle(request));
                    BroadcastMessage response = handler == null ? null : handler.Handle(request);
                    if (response != null)
                    {
                        byte[] bytes = ToBytes(response);
                        mClient.Send(bytes, bytes.Length, sender);
                    }
                }
                catch (Exception ex)
                {
                    sLog.Error("Failed to handle a broadcast message from " + sender, ex);
                }
            }
        }

        /// <summary>
        /// Sends request to target (a group or a machine) and returns the answers to it that
        /// arrive within timeoutMilliseconds.
        /// </summary>
        public static BroadcastMessage[] Send(BroadcastMessage request, IPEndPoint target, int timeoutMilliseconds)
        {
            var responses = new List<BroadcastMessage>();
            using (var client = new UdpClient(0))
            {
                byte[] bytes = ToBytes(request);
                client.Send(bytes, bytes.Length, target);
                // The deadline is fixed once; replies that don't match still use up the remaining
                // time.
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
                for (TimeSpan left; (left = end - DateTime.UtcNow) > TimeSpan.Zero; )
                {
                    // Each wait is set to the time left, with a minimum of 1 ms because a timeout
                    // of 0 means wait forever; for example, a 3000 ms timeout with 2400 ms gone
                    // sets 600.
                    client.Client.ReceiveTimeout = Math.Max(1, (int)left.TotalMilliseconds);
                    IPEndPoint sender = null;
                    try
                    {
                        BroadcastMessage response = FromBytes(client.Receive(ref sender));
                        if (response.TransactionId == request.TransactionId)
                        {
                            responses.Add(response);
                        }
                    }
                    catch (SocketException)
                    {
                        // A receive timeout arrives as a SocketException, and Send returns
                        // whatever replies it has collected so far.
                        break;
                    }
                }
            }
            return responses.ToArray();
        }

        private static byte[] ToBytes(BroadcastMessage message)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, message);
                return stream.ToArray();
            }
        }

        private static BroadcastMessage FromBytes(byte[] datagram)
        {
            using (var stream = new MemoryStream(datagram))
            {
                // A datagram that holds some other type fails this cast; in Listen that failure is
                // logged like any other.
                return (BroadcastMessage)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
