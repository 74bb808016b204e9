/*
 * Carries one measurement sample in a layout that can be marshaled to unmanaged memory: top and
 * bottom flow bytes for each of the Constants.numFlow positions, plus a time stamp, distance,
 * offset, speed and three readings.
 */
using System.Runtime.InteropServices;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.DataLayer {
    /// <summary>
    /// Fields are marshaled in declaration order with 4-byte packing, so reordering members changes
    /// the binary layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MeasureFlows {
        /// <summary>
        /// Marshaled as an inline array of exactly numFlow (19) bytes. In a default struct this
        /// array is null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.numFlow)]
        private byte[] _Top;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.numFlow)]
        private byte[] _Bottom;

        public byte[] Top {
            get {
                return _Top;
            }
            set {
                _Top = value;
            }
        }

        public byte[] Bottom { get { return _Bottom; } set { _Bottom = value; } }

        public ulong UnixMiliSecond { get; set; }

        public float Distance { get; set; }

        public float TailOffset { get; set; }

        public float Speed { get; set; }

        public float CT { get; set; }
        public float MT { get; set; }
        public float FT { get; set; }

        /// <summary>
        /// The time stamp UnixMiliSecond holds: milliseconds since the Unix epoch (UTC), the clock
        /// AdaptationData.GetTime reads too.
        /// </summary>
        public static ulong GetUnixMiliSecondNow() => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>
        /// Divides by 1000, so a Distance of 6500 gives 6.5.
        /// </summary>
        public readonly float DistanceInMeter => Distance / 1000;
        public readonly float TailOffsetInMeter => TailOffset / 1000;
    };
}
