using System;
using System.Threading;
using System.Threading.Tasks;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
    public class Extensions
    {
		public static float GetDistanceOfValveOpenDelay(float valveDelay, float speed)
		{
			return MathF.Max(0, valveDelay) * speed;
		}

		/// <summary>
		/// The flow is accepted but is not used; the distance is delay times speed, and negative
		/// delays count as zero.
		/// </summary>
		public static float GetDistanceOfValveCloseDelay(float valveDelay, float speed, float flow)
		{
			return MathF.Max(0, valveDelay) * speed;
        }
    

        /// <summary>
        /// Cancels, then waits for the task so that it has ended before the caller returns. A null
        /// task is allowed.
        /// </summary>
        public static async Task StopTask(CancellationTokenSource cancellationTokenSource, Task task)
        {
            cancellationTokenSource.Cancel();
            if (task is not null)
                await task;
        }
    }
}
