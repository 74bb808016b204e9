using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using Valrolor.Cyvelin.DamsConnection.Models.Messages;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.SendMessage;
using Valrolor.Packet.IP;
using Xunit;
using PacketData = Valrolor.Packet.Packet;

namespace Valrolor.Tests.Interface;

/// <summary>
/// A DAMS server on loopback speaking the stand-in client's JSON lines; one Session per connected client.
/// </summary>
public sealed class FakeDams : IDisposable
{
    readonly TcpListener listener = new(IPAddress.Loopback, 0);
    readonly List<TcpClient> clients = [];
    public FakeDams() => listener.Start();
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public Session Accept()
    {
        var client = listener.AcceptTcpClient();
        lock (clients)
            clients.Add(client);
        return new Session(client.GetStream());
    }

    public void Dispose()
    {
        listener.Stop();
        lock (clients)
            clients.ForEach(c => c.Close());
    }

    public sealed class Session
    {
        static readonly JsonSerializerOptions Json = new() { IncludeFields = true };
        readonly StreamWriter writer;
        readonly BlockingCollection<JsonNode> writes = [];

        public Session(Stream stream)
        {
            writer = new StreamWriter(stream) { AutoFlush = true };
            var reader = new StreamReader(stream);
            new Thread(() =>
            {
                try
                {
                    for (string line; (line = reader.ReadLine()) != null;)
                        if (JsonNode.Parse(line) is var m && (string)m["op"] == "write")
                            writes.Add(m);
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
        }

        public void Push(string name, object body) => writer.WriteLine(new JsonObject
            { ["id"] = "VALROLOR", ["name"] = name, ["body"] = JsonSerializer.SerializeToNode(body, Json) }.ToJsonString());

        public JsonNode Written(string name)
        {
            Assert.True(writes.TryTake(out var message, 5000), "nothing written");
            Assert.Equal(name, (string)message["name"]);
            return message["body"];
        }
    }
}

/// <summary>
/// The Interface as Main starts it (server address as argument), and the controller's end of its packet link.
/// </summary>
public sealed class InterfaceLink : IDisposable
{
    public readonly FakeDams Dams = new();
    public readonly FakeDams.Session ProgramDams;
    public readonly PacketData ControllerPacket = new(new IPProcess(partner: true), 0, 0);
    public readonly PacketSocket Controller;
    readonly BlockingCollection<(Functions, byte[])> packets = [];

    public InterfaceLink()
    {
        Environment.SetEnvironmentVariable("DAMS_PORT", Dams.Port.ToString());
        Type.GetType("Interface.Program, Interface").GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .Invoke(null, [new[] { "127.0.0.1", "-u" }]);
        ProgramDams = Dams.Accept();
        ControllerPacket.PacketReceived += (function, data) => packets.Add(((Functions)function, data.ToArray()));
        ControllerPacket.Start();
        Controller = new PacketSocket(ControllerPacket);
    }

    public FakeDams.Session Connect(params string[] args)
    {
        new MessageInterface().Connect(args);
        return Dams.Accept();
    }

    public byte[] Next(Functions function)
    {
        Assert.True(packets.TryTake(out var packet, 5000), "no packet for " + function);
        Assert.Equal(function, packet.Item1);
        return packet.Item2;
    }

    public int Pending => packets.Count;

    public void Dispose()
    {
        ControllerPacket.Dispose();
        GlobalSocket.Packet.Packet.Dispose();
        Dams.Dispose();
    }
}

[CollectionDefinition("Interface", DisableParallelization = true)]
public class InterfaceCollection : ICollectionFixture<InterfaceLink> { }

[Collection("Interface")]
public class InterfaceTests(InterfaceLink link)
{
    static short[] Flows19(short value) => Enumerable.Repeat(value, 19).ToArray();

    [Fact]
    public void Connect_WithoutDottedArgument_ReadsAddressFile_OrCreatesItWithLoopback()
    {
        var path = AppDomain.CurrentDomain.BaseDirectory + "address.txt";
        File.Delete(path);
        link.Connect("-u");
        Assert.Equal("127.0.0.1", File.ReadAllText(path));
        File.WriteAllText(path, "localhost");
        link.Connect();
        Assert.Equal("localhost", File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact]
    public void MillSetup_NeedsPlantStatusAndNewSheet_ItsDummyStandPicksMillSampleSpeed_ReleaseOnFallingEdge()
    {
        var dams = link.Connect("127.0.0.1");
        var setup = new S_L2L1_Mill_Setup
        {
            SetupType = (int)enSetupType.ADD_NEW_SHEET, PieceId = "42", SteelGrade = "3095", TargetThickness = 6, Speed = 8,
            FT = 870, HotHeadLength = 7000, HotTailLength = 4000, DummyStand = [0, 0, 0, 0, 1, 1, 1]
        };
        dams.Push("L2L1_MILL_SETUP", setup);
        dams.Push("L1L2_PLANT_STATUS", new S_L1L2_PLANT_STATUS { StandActive = [1, 1, 1, 1, 1, 1, 1], HeadStatus = Flows19(1), SideSweep = 1 });
        dams.Push("L2L1_MILL_SETUP", setup with { SetupType = (int)enSetupType.ADD_NEW_SHEET + 1 });
        Thread.Sleep(300);
        Assert.Equal(0, link.Pending);

        dams.Push("L2L1_MILL_SETUP", setup);
        var millSetup = PacketData.FromBytes<MillSetup>(link.Next(Functions.SendMillSetup));
        Assert.Equal((42u, 3095u, 6f, (ushort)870, (ushort)7000, (ushort)4000, (short)1),
            (millSetup.PieceId, millSetup.SteelGrade, millSetup.Thickness, millSetup.DesiredFT, millSetup.HotHead, millSetup.HotTail, millSetup.SideSweep));

        // Plant's last stand 6, first dummy 4: stand 3 gives the speed.
        var released = new List<bool>();
        foreach (var metal in new[] { true, true, false, false })
        {
            dams.Push("L1L2_MILL_SAMPLE", new S_L1L2_MillSample { MetalInLastStand = metal, Speed = [1, 2, 3, 4, 5, 6, 7], Offset = [0, 0, 0, 0, 0, 0, 900] });
            var sample = PacketData.FromBytes<MillSample>(link.Next(Functions.SendMillSample));
            Assert.Equal((4f, 900f), (sample.Speed, sample.HeadOffset));
            released.Add(sample.SheetIsReleasedFromLastMillingStand);
        }
        Assert.Equal([false, false, true, false], released);
    }

    [Fact]
    public void CoolingSamples_OfAnotherPieceKeepCurrentSpeed_StopCoolingHandsOnSamplesSinceStart()
    {
        var dams = link.Connect("127.0.0.1");
        float Sample(string piece, float speed, short mode, float ct)
        {
            dams.Push("L1L2_COOLING_SAMPLE", new S_L1L2CoolingSample
            {
                PieceId1 = piece, Speed1 = speed, OperativeMode1 = mode, FT1 = 880, MT1 = 700, CT1 = ct, HeadOffset1 = 1000,
                TopHeadFlow = Flows19(40), BotHeadFlow = Flows19(50), SelectedPyro = [1, 1, 2], LpLineTemperature = ct / 20
            });
            var temps = PacketData.FromBytes<Temperatures>(link.Next(Functions.SendTemperatures));
            Assert.Equal(ct, temps.CT);
            return temps.Speed;
        }
        void Start(string piece, float speed)
        {
            dams.Push("L1L2_START_COOLING", new S_L1L2StartCooling { PieceId = piece, Speed = speed });
            Assert.Equal(uint.Parse(piece), PacketData.FromBytes<uint>(link.Next(Functions.SendStartCooling)));
        }
        StopCooling Stop()
        {
            dams.Push("L1L2_STOP_COOLING", new S_L1L2_Stop_Cooling());
            return StopCooling.FromArray(link.Next(Functions.SendStopCooling));
        }

        Sample("7", 9, 1, 500); // before any start cooling: not collected
        Start("7", 5);
        Assert.Equal(5, Sample("8", 9, 1, 610));
        Assert.Equal(9, Sample("7", 9, 0, 620));
        Assert.Equal(9.5f, Sample("7", 9.5f, 1, 630));
        var stop = Stop();
        Assert.Equal([610f, 620f, 630f], stop.Flows.Select(x => x.CT));
        Assert.Equal((630f / 20, (byte)2, true, (byte)40), (stop.WaterTemprature, stop.CTSelectedPyro, stop.IsCoolingLevel2IsActive, stop.Flows[0].Top[18]));

        Start("9", 6);
        Sample("9", 6, 2, 640);
        stop = Stop();
        Assert.Equal((1, false), (stop.Flows.Count, stop.IsCoolingLevel2IsActive));
    }

    [Fact]
    public void ControllerPackets_GoOutAsTelegrams_FinalSetupsAndWatchdogsCountFromZero_UnknownCodeDropped()
    {
        var dams = link.ProgramDams;
        var preliminary = new Flows { PieceId = 24001, TopFlow = Flows19(30), BottomFlow = Flows19(36), SideSweep = 1, HotHead = 8000, HotTail = 5000 };
        link.Controller.SendPreliminary(preliminary);
        var body = dams.Written("L2L1_COOLING_PRELIMINARY");
        Assert.Equal(("24001", 30, 36, 1, 8000f, 5000f), ((string)body["PieceId"], (int)body["TopHeadFlow"][0], (int)body["BotHeadFlow"][18],
            (int)body["SideSweepSts"], (float)body["HotHeadLen"], (float)body["HotTailLen"]));

        link.Controller.SendFlowSetup(Flows.Make(Flows19(45), preliminary, Flows19(54)));
        body = dams.Written("L2L1_COOLING_SETUP");
        Assert.Equal(("24001", 0, 45, 54, 1, 8000f), ((string)body["PieceId1"], (int)body["MsgCnt"], (int)body["TopHeadFlow"][0],
            (int)body["BotHeadFlow"][18], (int)body["SideSweep"], (float)body["HotHeadLen"]));
        link.Controller.SendWatchdog();
        Assert.Equal(1, (int)dams.Written("L2L1_COOLING_WATCH_DOG")["MsgCnt"]);
        link.Controller.SendFlowSetup(Flows.Make(Flows19(50), preliminary), true);
        Assert.Equal(2, (int)dams.Written("L2L1_COOLING_SETUP")["MsgCnt"]);

        link.ControllerPacket.SendPacket(99, [1, 2, 3]);
        Thread.Sleep(300);
        link.Controller.SendNewSetup(new CoolingNewSetup { PieceId = 24002 });
        Assert.Equal("24002", (string)dams.Written("L2L2_COOLING_NEW_SETUP")["PieceId"]);
    }
}
