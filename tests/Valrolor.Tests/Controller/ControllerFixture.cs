using System.Collections.Concurrent;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.RunOut.StateMachine;
using Valrolor.Packet.IP;
using Xunit;
using PacketData = Valrolor.Packet.Packet;

namespace Valrolor.Tests.Controller;

/// <summary>
/// The controller as Main starts it: engines built, packet link opened in the controller's role;
/// the Interface's end of the link collects what the controller sends.
/// </summary>
public sealed class ControllerFixture : IDisposable
{
    // A directory of its own for the link, so a running Interface or Controller takes none of its packets.
    readonly DirectoryInfo Link = Directory.CreateTempSubdirectory();
    readonly string PreviousLink = Environment.GetEnvironmentVariable("VALROLOR_SHM_DIR");
    public readonly PacketData InterfacePacket;
    public readonly ConcurrentQueue<(Functions Function, byte[] Data)> Sent = [];

    public ControllerFixture()
    {
        Environment.SetEnvironmentVariable("VALROLOR_SHM_DIR", Link.FullName);
        InterfacePacket = new(new IPProcess(), 0, 0);
        Valrolor.Log.Logger.LogOnConsole = false;
        Calcper.MakeEngines().Wait();
        GlobalSocket.StartPacket(true);
        InterfacePacket.PacketReceived += (function, data) => Sent.Enqueue(((Functions)function, data.ToArray()));
        InterfacePacket.Start();
    }

    public static MillSetup Setup(uint pieceId, uint grade, float thickness, float speed) => new()
    {
        PieceId = pieceId, SteelGrade = grade, Thickness = thickness, DesiredSpeed = speed, DesiredFT = 870,
        HotHead = 5000, HotTail = 5000, HeadStatus = Enumerable.Repeat((short)1, 19).ToArray(), SideSweep = 1
    };

    /// <summary>
    /// Feeds the samples of a strip of the given length at constant speed (0.5 s of the strip per
    /// step, stepMs of real time) to the state machine, as the Interface hands them on, until the
    /// tail has passed the CT pyrometer or steps ran out. Returns the measured flows of Level 1.
    /// </summary>
    public static async Task<List<MeasureFlows>> Feed(float speed, float length, int stepMs, int steps = int.MaxValue)
    {
        var measured = new List<MeasureFlows>();
        for (float head = 0; head - length < 70 && steps-- > 0; head += speed / 2)
        {
            var tail = head - length;
            StateMachine.MillSampleRecieve(new MillSample { Speed = speed, HeadOffset = head * 1000, SheetIsReleasedFromLastMillingStand = tail >= 0 && tail < speed / 2 });
            var ct = head < 64.5 || tail > 64.5 ? 0 : 636 + 60 * MathF.Exp(-(head - 64.5f) / 8) + (head % 3 - 1);
            StateMachine.TemperaturesRecieve(new Temperatures { FT = 870, MT = ct == 0 ? 0 : ct + 60, CT = ct, HeadOffset = head * 1000, TailOffset = MathF.Max(tail, 0) * 1000, Speed = speed });
            var top = Enumerable.Range(0, 19).Select(i => (byte)(head > 14 + 2.5 * i && tail < 10 + 2.5 * i ? 150 : 0)).ToArray();
            measured.Add(new MeasureFlows { Top = top, Bottom = top.Select(x => (byte)(x * 0.9)).ToArray(), UnixMiliSecond = MeasureFlows.GetUnixMiliSecondNow(), Distance = head * 1000, TailOffset = MathF.Max(tail, 0) * 1000, Speed = speed, CT = ct, FT = 870 });
            await Task.Delay(stepMs);
        }
        return measured;
    }

    public void Dispose()
    {
        InterfacePacket.Dispose();
        GlobalSocket.Packet.Packet.Dispose();
        Environment.SetEnvironmentVariable("VALROLOR_SHM_DIR", PreviousLink);
        Link.Delete(true);
    }
}

[CollectionDefinition("Controller", DisableParallelization = true)]
public class ControllerCollection : ICollectionFixture<ControllerFixture> { }
