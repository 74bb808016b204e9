using System;
using System.Threading;
using System.Threading.Tasks;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
    public static class Extensions
    {
		public static float GetDistanceOfValveOpenDelay(this float valveDelay, float speed)
		{
			return MathF.Max(0, valveDelay) * speed;
		}

		/// <summary>
		/// The flow is accepted but is not used; the distance is delay times speed, and negative
		/// delays count as zero.
		/// </summary>
		public static float GetDistanceOfValveCloseDelay(this float valveDelay, float speed, float flow)
		{
			return MathF.Max(0, valveDelay) * speed;
        }
    

        /// <summary>
        /// Cancels, then waits for the task so that it has ended before the caller returns. A null
        /// task is allowed, and so is one cancelled before it started.
        /// </summary>
        public static async Task StopTask(CancellationTokenSource cancellationTokenSource, Task task)
        {
            cancellationTokenSource.Cancel();
            if (task is not null)
            {
                try
                {
                    await task;
                }
                catch (OperationCanceledException) { }
            }
        }
    }
}
