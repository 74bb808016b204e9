/*
 * Redirects Console.Out to a StringWriter and sends three messages through Logger with different
 * LogOnConsole and LogOnFile settings. It then checks which of them reached log.txt and which
 * reached the console. The finally block restores the console and turns both switches back on for
 * other tests.
 */
using Valrolor.Cyvelin.SendMessage.Log;
using Xunit;

namespace Valrolor.Tests.Core;

[Collection("Console")]
public class SendMessageLoggerTests
{
    [Fact]
    public void Send_WritesConsoleAndLogFile_HonouringEachSwitch()
    {
        // The log file sits in the application's base directory.
        var file = AppDomain.CurrentDomain.BaseDirectory + "log.txt";
        var console = new StringWriter();
        var original = Console.Out;
        Console.SetOut(console);
        try
        {
            Logger.LogOnConsole = true; Logger.LogOnFile = true;
            Logger.Send("both-switches-on");
            Logger.LogOnConsole = false;
            Logger.Send("file-only");
            Logger.LogOnConsole = true; Logger.LogOnFile = false;
            Logger.Send("console-only");
        }
        finally
        {
            Console.SetOut(original);
            Logger.LogOnConsole = true; Logger.LogOnFile = true;
        }
        var text = File.ReadAllText(file);
        // A line written to the file puts "-> " and a tab before the message text.
        Assert.Contains("-> \tboth-switches-on", text);
        Assert.Contains("file-only", text);
        Assert.DoesNotContain("console-only", text);
        Assert.Contains("both-switches-on", console.ToString());
        Assert.Contains("console-only", console.ToString());
        Assert.DoesNotContain("file-only", console.ToString());
    }
}
