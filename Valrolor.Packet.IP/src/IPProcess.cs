/*
 * Lets two processes send byte packets to each other through named shared memory and named events.
 * Start creates or opens a data array and a one-int length array for each direction, plus one
 * auto-reset event per direction. It then queues a pool loop that waits on the receive event. Send
 * writes the bytes and their length under the send array's write lock and then signals the send
 * event. The partner's loop, waiting on that same event name, copies the packet out and raises
 * PacketReceived. Start must run before Send, and the two sides must use opposite partner
 * settings.
 */
using Valrolor.Packet;
using SharedMemory;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Valrolor.Packet.IP
{
    public class IPProcess : IPacketProcess, IDisposable
    {
        public event Action<byte[]> PacketReceived;
        /// <summary>
        /// Capacity in bytes of each direction's data array; a received length above the array's
        /// size is dropped.
        /// </summary>
        public const int BufferSize = 51200;

        private const string IPInterfaceName = "VALROLOR.CYVELIN.RUN-OUT";

        /// <summary>
        /// Names must match the partner's; this side writes SERVER-TO-CLIENT and reads
        /// CLIENT-TO-SEVER, spelling included, and the partner's side the other way round.
        /// </summary>
        private readonly string SendHandleName = "VALROLOR.CYVELIN.RUN-OUT.SERVER-TO-CLIENT";
        private readonly string RecieveHandleName = "VALROLOR.CYVELIN.RUN-OUT.CLIENT-TO-SEVER";
        private readonly string IPInterfaceSendLengthName = "VALROLOR.CYVELIN.RUN-OUT.SERVER-TO-CLIENT.LENGTH";
        private readonly string IPInterfaceRecieveLengthName = "VALROLOR.CYVELIN.RUN-OUT.CLIENT-TO-SEVER.LENGTH";
        private readonly string IPInterfaceSendName = "VALROLOR.CYVELIN.RUN-OUT.SERVER-TO-CLIENT.DATA";
        private readonly string IPInterfaceRecieveName = "VALROLOR.CYVELIN.RUN-OUT.CLIENT-TO-SEVER.DATA";

        /// <summary>
        /// partner: true takes the partner's names, so this side reads what the other writes.
        /// </summary>
        public IPProcess(bool partner = false)
        {
            // With the pairs swapped, SendHandleName becomes the CLIENT-TO-SEVER event, which is
            // the one the default side waits on.
            if (partner)
            {
                (SendHandleName, RecieveHandleName) = (RecieveHandleName, SendHandleName);
                (IPInterfaceSendLengthName, IPInterfaceRecieveLengthName) = (IPInterfaceRecieveLengthName, IPInterfaceSendLengthName);
                (IPInterfaceSendName, IPInterfaceRecieveName) = (IPInterfaceRecieveName, IPInterfaceSendName);
            }
        }


        private Thread ReadThread;

        public int PortNo { get; private set; }
        public int MinimumPacketSize { get; private set; }

        bool _done;

        private SharedArray<byte> IPInterfaceSend;
        private SharedArray<int> IPInterfaceSendLength;
        private SharedArray<byte> IPInterfaceRecieve;
        private SharedArray<int> IPInterfaceRecieveLength;

        private EventWaitHandle SendEventHandle;
        private EventWaitHandle RecieveHandle;

        public void Start()
        {
            _done = false;
            try
            {
                // Passing a size creates new arrays; if that throws, the catch opens the existing
                // arrays by name at the size the first side gave them.
                IPInterfaceSend = new SharedArray<byte>(IPInterfaceSendName, BufferSize);
                IPInterfaceSendLength = new SharedArray<int>(IPInterfaceSendLengthName, 1);

                IPInterfaceRecieve = new SharedArray<byte>(IPInterfaceRecieveName, BufferSize);
                IPInterfaceRecieveLength = new SharedArray<int>(IPInterfaceRecieveLengthName, 1);
            }
            catch
            {
                IPInterfaceSend = new SharedArray<byte>(IPInterfaceSendName);
                IPInterfaceSendLength = new SharedArray<int>(IPInterfaceSendLengthName);

                IPInterfaceRecieve = new SharedArray<byte>(IPInterfaceRecieveName);
                IPInterfaceRecieveLength = new SharedArray<int>(IPInterfaceRecieveLengthName);
            }

            try
            {
                SendEventHandle = EventWaitHandle.OpenExisting(SendHandleName);
            }
            catch
            {
                // With auto-reset, each Set releases one waiting thread and the event resets
                // itself, so two Sets before the reader wakes give one read of the latest data.
                SendEventHandle = new EventWaitHandle(false, EventResetMode.AutoReset, SendHandleName);
            }

            try
            {
                RecieveHandle = EventWaitHandle.OpenExisting(RecieveHandleName);
            }
            catch
            {
                RecieveHandle = new EventWaitHandle(false, EventResetMode.AutoReset, RecieveHandleName);
            }
            ProcessThread PT = new ProcessThread(RecieveHandle, IPInterfaceRecieve, IPInterfaceRecieveLength);
            ThreadPool.QueueUserWorkItem(new WaitCallback(DataReceivedPool), PT);
        }

        private void DataReceivedPool(object obj)
        {
            ProcessThread PT = (ProcessThread)obj;
            while (!_done)
            {
                bool signaled = PT.RecieveHandle.WaitOne();

                if (signaled == false)
                {
                    continue;
                }
                // The length is read under the data array's read lock, the same lock Send holds
                // while writing both, so the length and the bytes come from one send.
                PT.IpInterface.AcquireReadLock();
                int recvLength = PT.IpInterfaceLength[0];
                // A length below zero or above the array's size is skipped without raising the
                // event.
                if (recvLength < 0 || recvLength > PT.IpInterface.Length)
                {
                    PT.IpInterface.ReleaseReadLock();
                    continue;
                }
                // For example, a 3-byte Send sets the length to 3, so a 3-byte buffer is filled
                // from the shared data.
                byte[] recvBuf = new byte[recvLength];
                PT.IpInterface.CopyTo(recvBuf, 0);
                PT.IpInterface.ReleaseReadLock();
                // Handlers run on their own pool items after the lock is released, so a slow
                // handler does not hold up reading, and packets may reach handlers out of order.
                ThreadPool.QueueUserWorkItem(delegate(object _)
                {
                    if (PacketReceived != null)
                        PacketReceived(recvBuf);
                });
            }
        }

        public void Send(byte[] data)
        {
            IPInterfaceSend.AcquireWriteLock();
            IPInterfaceSend.Write(data, 0);
            IPInterfaceSendLength[0] = data.Length;
            IPInterfaceSend.ReleaseWriteLock();
            SendEventHandle.Set();
        }

        public void Dispose()
        {
            // _done stops the loop only when it next wakes from its wait.
            _done = true;
            SendEventHandle.Close();
            RecieveHandle.Close();
            IPInterfaceSend.Close();
            IPInterfaceSend.Dispose();

            if (ReadThread != null)
                ReadThread.Abort();
        }

    }
}
