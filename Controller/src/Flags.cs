/*
 * Holds two process-wide flags, stand release and stop cooling, whose static properties read and
 * write their backing fields through Volatile so other threads see each change.
 */
using System.Threading;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
    public class Flags
    {
        private static bool stand_1_Release;
        private static bool stopCoolingRecieved;

        public static bool Stand_1_Release
        {
            get => Volatile.Read(ref stand_1_Release);
            set => Volatile.Write(ref stand_1_Release, value);
        }

        public static bool StopCoolingRecieved
        {
            get => Volatile.Read(ref stopCoolingRecieved);
            set => Volatile.Write(ref stopCoolingRecieved, value);
        }
    }
}
