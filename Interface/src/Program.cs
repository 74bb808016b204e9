/*
 * Relays packets from a global socket to an outgoing message interface. Main sets up logging,
 * connects the interface with the command-line arguments, starts the socket packet layer and
 * subscribes to its receive event. The handler maps each function code to a method that decodes
 * the byte payload into a typed structure and sends the matching message. One static counter
 * supplies the counts for both watchdog and final cooling messages.
 */
using Valrolor.Packet;
using Valrolor.Cyvelin.DamsConnection.Models.Messages;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.SendMessage;
using Valrolor.Cyvelin.SendMessage.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Interface
{
    class Program
    {
        static MessageInterface messageInterface;
        /// <summary>
        /// Shared by watchdog and final cooling messages; as a short it wraps from 32767 to -32768.
        /// </summary>
        static short MessageCounter;
        static void Main(string[] args)
        {
            Logger.LogOnFile = false;
            // The "-u" switch only silences console output, because file logging is already
            // switched off above.
            if (args.Contains("-u"))
                Logger.LogOnConsole = false;
            
            messageInterface = new MessageInterface();
            messageInterface.Connect(args);

            GlobalSocket.StartPacket();
            GlobalSocket.Packet.Packet.PacketReceived += Packet_PacketReceived;
        }

        static void Packet_PacketReceived(byte function, List<byte> data)
        {
            // Function codes not listed here are ignored without any reply.
            switch ((Functions)function)
            {
                case Functions.ReceiveCoolingPreliminary:
                    SendPreliminary(data);
                    break;
                case Functions.ReceiveCoolingFinal:
                    SendFlow(data);
                    break;
                case Functions.ReceiveWatchdog:
                    SendWatchDog();
                    break;
                case Functions.ReceiveCoolingNewSetup:
                    SendNewSetup(data);
                    break;
            }
        }

        private static void SendWatchDog()
        {
            messageInterface.SendWatchDog(GetCounter());
        }

        private static short GetCounter()
        {
            // Post-increment returns the current value first, so the first message sent gets 0 and
            // the next gets 1.
            return MessageCounter++;
        }

        private static void SendPreliminary(List<byte> arg)
        {
            // The preliminary message takes no counter value.
            var flow = Packet.FromBytes<Flows>(arg.ToArray());
            var setupRefreshInfo = new S_L2L1_Cooling_Preliminary
            {
                PieceId = flow.PieceId.ToString(),
                TopHeadFlow = flow.TopFlow,
                BotHeadFlow = flow.BottomFlow,
                SideSweepSts = flow.SideSweep,
                HotHeadLen = flow.HotHead,
                HotTailLen = flow.HotTail
            };

            messageInterface.SendCoolingPreliminary(setupRefreshInfo);
        }

        private static void SendFlow(List<byte> arg)
        {
            var flow = Packet.FromBytes<Flows>(arg.ToArray());
            // Because watchdogs draw from the same counter, the counts interleave: watchdog 0,
            // then this setup 1, then the next watchdog 2.
            var setup = new S_L2L1_Cooling_Setup
            {
                PieceId1 = flow.PieceId.ToString(),
                TopHeadFlow = flow.TopFlow,
                BotHeadFlow = flow.BottomFlow,
                SideSweep = flow.SideSweep,
                HotHeadLen = flow.HotHead,
                HotTailLen = flow.HotTail,
                MsgCnt = GetCounter()
            };

            messageInterface.SendCoolingSetup(setup);
        }

        private static void SendNewSetup(List<byte> arg)
        {
            var newSetup = Packet.FromBytes<CoolingNewSetup>(arg.ToArray());
            // Only the piece id is copied from the decoded payload.
            var setup = new S_L2L2_Cooling_New_Setup
            {
                PieceId = newSetup.PieceId.ToString(),
            };

            messageInterface.SendCoolingNewSetup(setup);
        }
    }
}
