namespace Valrolor.Cyvelin.Packet
{
    /// <summary>
    /// The function code, the first byte of each packet. The Send codes go from the Interface to the
    /// controller, the Receive codes (named as the Interface receives them) from the controller to
    /// the Interface. The payload after the code is named at each code.
    /// </summary>
    public enum Functions : byte
    {
        /// <summary>Models.MillSetup.</summary>
        SendMillSetup = 1,
        /// <summary>Models.MillSample.</summary>
        SendMillSample,
        /// <summary>Models.Temperatures.</summary>
        SendTemperatures,
        /// <summary>UInt32 piece id, float speed.</summary>
        SendStartCooling,
        /// <summary>UInt32 piece id.</summary>
        SendStartRolling,
        /// <summary>The layout Models.StopCooling.FromArray reads.</summary>
        SendStopCooling,
        /// <summary>UInt32 piece id.</summary>
        SendPieceRemoved,
        /// <summary>Models.Flows.</summary>
        ReceiveCoolingPreliminary,
        /// <summary>Models.Flows.</summary>
        ReceiveCoolingFinal,
        /// <summary>No payload.</summary>
        ReceiveWatchdog,
        /// <summary>Models.CoolingNewSetup.</summary>
        ReceiveCoolingNewSetup
    }
}
