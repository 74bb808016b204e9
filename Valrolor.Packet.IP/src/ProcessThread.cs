/*
 * Carries the receive event and the receive data and length arrays as one state object into the
 * pool loop.
 */
using System.Threading;
using SharedMemory;

namespace Valrolor.Packet.IP
{
    public class ProcessThread
    {
        public ProcessThread(EventWaitHandle recieveHandle, SharedArray<byte> ipInterface, SharedArray<int> ipInterfaceLength)
        {
            this.RecieveHandle = recieveHandle;
            this.IpInterface = ipInterface;
            this.IpInterfaceLength = ipInterfaceLength;
        }

        /// <summary>
        /// Set by IPProcess.Start and only read by the loop.
        /// </summary>
        public EventWaitHandle RecieveHandle { get; set; }
        public SharedArray<byte> IpInterface { get; set; }
        public SharedArray<int> IpInterfaceLength { get; set; }
    }
}
