/*
 * Wraps a DAMS_Client to fit the connection contract. Most calls are forwarded to the client
 * unchanged. The client's two error delegates, registered in the constructor, are relayed to the
 * ConnectionUp and ConnectionDown events. Writing, subscribing and activation pass identifiers and
 * message names straight through.
 */
using Valrolor.Cyvelin.DamsConnection.MainContainer.Common.Interfaces;
using System;
using DAMS_Client_CSharp;


namespace Valrolor.Cyvelin.DamsConnection.MessageSender.CommunicationSystem
{
    public class DAMSInterface : ICommunication
    {
        public event OnCall ConnectionUp;
        public event OnCall ConnectionDown;

        readonly DAMS_Client dams;


        public DAMSInterface()
        {
            dams = new DAMS_Client();
            dams.SetDAMSErrorDelegates(new DAMS_Client.OnDAMSError(ConnUp), new DAMS_Client.OnDAMSError(ConnDown));
        }

        private void ConnUp()
        {
            // The null-conditional call skips the notification when no handler has been attached
            // yet.
            ConnectionUp?.Invoke();
        }

        private void ConnDown()
        {
            ConnectionDown?.Invoke();
        }
        public int Activity => dams.Activity();
        public void Connect(string connectionString)
        {
            dams.Connect(connectionString);
        }
        public void Disconnect()
        {
            dams.Disconnect();
        }

        public void SetConnectionStatusDelegates(OnCall connectionUp, OnCall connectionDown)
        {
            // Plain assignment replaces any handlers already attached to either event rather than
            // adding to them.
            ConnectionDown = connectionDown;
            ConnectionUp = connectionUp;
        }

        public void Dispose()
        {

        }

        public void Write(object message,string messageName)
        {
            // Every write uses the Version1_2_3 header and passes a fixed true flag.
            dams.Write(message, messageName, true, DAMS_Client.HeaderVersion.Version1_2_3);
        }

        public void Subscribe(string id,string messageName,DAMS_Client.OnReceiving del,Type type)
        {
            dams.Subscribe(id, messageName, del, type);
        }

        public void DeActivate(string id, string messageName)
        {
            dams.DeActivate(id, messageName);
        }

        public void Activate(string id, string messageName)
        {
            dams.Activate(id, messageName);
        }
        public void UnSubscribe(string id, string messageName)
        {
            dams.UnSubscribe(id, messageName);
        }
    }
}
