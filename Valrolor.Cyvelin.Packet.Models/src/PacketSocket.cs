/*
 * Turns each message of the link into one framed packet on the wrapped PacketData. Each public
 * method builds a model or plain values and converts them with PacketData.GetBytes. It then hands
 * the byte arrays to the private Send, which joins them in argument order and sends them under the
 * method's Functions code cast to a byte. A payload's layout is therefore the order of the parts
 * each method passes, and no state is kept between calls beyond the wrapped PacketData.
 */
using Valrolor.Cyvelin.Packet.Models;
using System.Collections.Generic;
using System.Linq;
using PacketData = Valrolor.Packet.Packet;

namespace Valrolor.Cyvelin.Packet
{
    /// <summary>
    /// The link's framed packets and one Send method per packet either program sends.
    /// </summary>
    public class PacketSocket
    {
        public PacketData Packet { get; }

        public PacketSocket(PacketData packet)
        {
            Packet = packet;
        }

        /// <summary>
        /// Flattens the parts into one payload with nothing between them, so SendStartCooling's
        /// payload is the id bytes directly followed by the speed bytes.
        /// </summary>
        void Send(Functions function, params byte[][] parts)
        {
            Packet.SendPacket((byte)function, parts.SelectMany(x => x).ToArray());
        }

        #region Interface to controller

        public void SendMillSetup(uint steelGrade, float thickness, float speed, ushort FT, ushort hotHead,
            ushort hotTail, uint pieceId, short[] headStatus, short sideSweep)
        {
            Send(Functions.SendMillSetup, PacketData.GetBytes(new MillSetup
            {
                PieceId = pieceId,
                SteelGrade = steelGrade,
                Thickness = thickness,
                DesiredSpeed = speed,
                DesiredFT = FT,
                HotHead = hotHead,
                HotTail = hotTail,
                HeadStatus = headStatus,
                SideSweep = sideSweep
            }));
        }

        public void SendMillSample(MillSample millSample)
        {
            Send(Functions.SendMillSample, PacketData.GetBytes(millSample));
        }

        /// <summary>
        /// temps holds FT, MT and CT in this order.
        /// </summary>
        public void SendTemps_Offset(float[] temps, float headOffset, float tailOffset, float speed)
        {
            // temps needs at least three elements: a shorter array throws IndexOutOfRangeException
            // before anything is sent, and elements past the third are ignored.
            Send(Functions.SendTemperatures, PacketData.GetBytes(new Temperatures
            {
                FT = temps[0],
                MT = temps[1],
                CT = temps[2],
                HeadOffset = headOffset,
                TailOffset = tailOffset,
                Speed = speed
            }));
        }

        public void SendStartCooling(uint pieceId, float speed)
        {
            Send(Functions.SendStartCooling, PacketData.GetBytes(pieceId), PacketData.GetBytes(speed));
        }

        public void SendStartRolling(uint pieceId)
        {
            Send(Functions.SendStartRolling, PacketData.GetBytes(pieceId));
        }

        /// <summary>
        /// Writes the samples as StopCooling.FromArray reads them; water temperature and pyro are the
        /// last sample's. A piece without samples (none before the first start cooling) sends count 0.
        /// </summary>
        public void SendStopCooling(List<StopCoolingData> measuredFlow, bool isCoolingLevel2IsActive)
        {
            // With a null or empty list the count is 0 and last is a new StopCoolingData, so water
            // temperature and pyro go out with their default values.
            measuredFlow ??= [];
            var last = measuredFlow.LastOrDefault() ?? new StopCoolingData();
            var parts = new List<byte[]> { PacketData.GetBytes((ushort)measuredFlow.Count) };
            // One Flows block per sample, in list order; e.g. two samples give count, flows 0,
            // flows 1, water temperature, then the pyro byte and the level 2 byte.
            parts.AddRange(measuredFlow.Select(x => PacketData.GetBytes(x.Flows)));
            parts.Add(PacketData.GetBytes(last.WaterTemprature));
            // Two raw bytes end the payload: the pyro selection, then 1 or 0 for the level 2 flag.
            parts.Add([last.CTSelectedPyro, (byte)(isCoolingLevel2IsActive ? 1 : 0)]);
            Send(Functions.SendStopCooling, parts.ToArray());
        }

        public void SendPieceRemoved(uint pieceId)
        {
            Send(Functions.SendPieceRemoved, PacketData.GetBytes(pieceId));
        }

        #endregion

        #region Controller to Interface

        public void SendPreliminary(Flows flows)
        {
            // Same Flows payload as SendFlowSetup; only the function code tells a preliminary
            // setup from a final one.
            Send(Functions.ReceiveCoolingPreliminary, PacketData.GetBytes(flows));
        }

        /// <summary>
        /// A final setup. The control loop passes inControl: true; the packet is the same.
        /// </summary>
        public void SendFlowSetup(Flows flows, bool inControl = false)
        {
            Send(Functions.ReceiveCoolingFinal, PacketData.GetBytes(flows));
        }

        public void SendWatchdog()
        {
            // Sent without Send: the packet is the function code with no payload parts.
            Packet.SendPacket((byte)Functions.ReceiveWatchdog);
        }

        public void SendNewSetup(CoolingNewSetup newSetup)
        {
            Send(Functions.ReceiveCoolingNewSetup, PacketData.GetBytes(newSetup));
        }

        #endregion
    }
}
