using Microsoft.Extensions.Logging;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Settings;

namespace Valrolor.Cyvelin.RunOut.StateMachine;

class Program
{
    /// <summary>
    /// Loads the settings, builds the prediction engines, opens the packet link as the controller
    /// and runs the state machine until the process is stopped. "-u" silences the console.
    /// </summary>
    static async Task Main(string[] args)
    {
        if (args.Contains("-u"))
            Valrolor.Log.Logger.LogOnConsole = false;
        using var loggerFactory = LoggerFactory.Create(builder => builder.AddConsole());
        Get.GetSettings();
        await Calcper.MakeEngines();
        GlobalSocket.StartPacket(true);
        StateMachine.Start(loggerFactory.CreateLogger<Valrolor.Log.Logger>());
        Valrolor.Log.Logger.LogBase("Controller started");
        await Task.Delay(Timeout.Infinite);
    }
}
