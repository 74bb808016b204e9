/*
 * Decodes a stop-cooling packet from bytes into flow measurements, a water temperature, a
 * selected-pyro byte and a level-2 cooling flag. FromArray checks the full length before reading
 * anything, then walks one running offset through the fields in order, using Packet.FromBytes for
 * the count, each flow and the temperature.
 */
using Valrolor.Packet;
using Valrolor.Cyvelin.DataLayer;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace Valrolor.Cyvelin.Packet.Models
{
    public class StopCooling
    {
        public List<MeasureFlows> Flows { get; set; }
        public float WaterTemprature { get; set; }
        public byte CTSelectedPyro { get; set; }
        public bool IsCoolingLevel2IsActive { get; set; }
        public static StopCooling FromArray(byte[] data)
        {

            var flows = new List<MeasureFlows>();
            var offset = Marshal.SizeOf(typeof(UInt16));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (data.Length < offset)
                throw new ArgumentException("Packet is too short to hold the flow count.", nameof(data));
            var count = global::Valrolor.Packet.Packet.FromBytes<UInt16>(data, 0);
            int size = Marshal.SizeOf(typeof(MeasureFlows));
            // Needs the 2-byte count, count flow records, a 4-byte float and two trailing single
            // bytes, summed as long so the product cannot overflow int; with 8-byte records and
            // count 3 that is 2+24+4+2 = 32 bytes.
            long required = (long)offset + (long)count * size + Marshal.SizeOf(typeof(float)) + 2;
            if (data.Length < required)
                throw new ArgumentException("Packet is shorter than its flow count requires.", nameof(data));
            for (int i = 0; i < count; i++)
            {
                var data_offset = offset + i * size;
                var flow = global::Valrolor.Packet.Packet.FromBytes<MeasureFlows>(data, data_offset);
                flows.Add(flow);
            }
            offset = size * flows.Count + offset;

            var stopCooling =new StopCooling();
            stopCooling.Flows = flows;
            stopCooling.WaterTemprature = global::Valrolor.Packet.Packet.FromBytes<float>(data, offset);
            offset += Marshal.SizeOf(typeof(float));
            stopCooling.CTSelectedPyro = data[offset];
            offset += 1;
            // Any nonzero byte reads as active.
            stopCooling.IsCoolingLevel2IsActive = data[offset] != 0;

            return stopCooling;
        }
    }
}
