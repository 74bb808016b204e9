/*
 * Declares a no-argument callback and a disposable connection contract with connect, disconnect,
 * an activity value and link up/down callbacks.
 */
using System;

namespace Valrolor.Cyvelin.DamsConnection.MainContainer.Common.Interfaces
{
    public delegate void OnCall();

    public interface ICommunication:IDisposable
    {
        void Connect(string connectionString);
        void Disconnect();
        int Activity { get; }
        void SetConnectionStatusDelegates(OnCall connectionUp, OnCall connectionDown);
    }
}
