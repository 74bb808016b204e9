/*
 * Drives the StateMachine through one piece at a time, in the order the packets arrive: mill
 * setup, start cooling, samples, then stop cooling or piece removed. The shared ControllerFixture
 * collects every function and payload the controller sends in its Sent queue, and the first test
 * reads that queue to follow the setups from preliminary to final. The same test then checks the
 * rows saved for the piece in the database. It deletes them afterwards and writes the original
 * parameter row back. The second test removes two pieces in turn partway through their cycles and
 * checks that the machine is ready for another.
 */
using Microsoft.EntityFrameworkCore;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.RunOut.StateMachine;
using Xunit;
using PacketData = Valrolor.Packet.Packet;

namespace Valrolor.Tests.Controller;

// The piece cycle as the packets drive it; the database is the MariaDB of `bash .ci/db start`.
[Collection("Controller")]
public class StateMachineTests(ControllerFixture controller)
{
    /// <summary>
    /// Ticks are 100 ns, so dividing by 10000 gives milliseconds; the value modulo 10^9 fits a uint
    /// and differs between runs unless they fall a multiple of 10^9 ms apart.
    /// </summary>
    static uint NewPieceId() => (uint)(DateTime.UtcNow.Ticks / 10000 % 1_000_000_000);

    [Fact]
    public async Task PieceCycle_SendsSetupsFromHeadToTail_AndSavesThePieceInTheTestDatabase()
    {
        var pieceId = NewPieceId();
        // Sent belongs to the shared fixture, so packets from earlier tests are cleared out.
        controller.Sent.Clear();
        StateMachine.TestDatabase = true;
        using var db = new AppDbContext();
        // The parameter row schema.sql ships: the valve delays read at the mill setup, adapted after the piece.
        var parameter = await db.ValrolorCoolingParameters.AsNoTracking().FirstAsync();

        // The mill setup must come first; StartCoolingRecieve returns a task that completes when
        // the cycle ends.
        await StateMachine.MillSetupRecieve(ControllerFixture.Setup(pieceId, 3095, 2.0f, 10f));
        var cycle = StateMachine.StartCoolingRecieve(pieceId, 10f);
        // At 10 m/s each step moves the head 5 m, and the loop runs while the head is below 270 m
        // (tail 70 m past zero), so 54 steps of 200 ms take about 10.8 s.
        var measured = await ControllerFixture.Feed(10f, 200, 200);
        Control.StopCoolingRecieve(new StopCooling { Flows = measured, WaterTemprature = 30, CTSelectedPyro = 1, IsCoolingLevel2IsActive = true });
        Assert.True(cycle.Wait(TimeSpan.FromSeconds(60)), "the cycle did not end");
        // Gives the link time to deliver the last packets before Sent is read.
        await Task.Delay(500);

        var sent = controller.Sent.ToArray();
        Assert.Equal(Functions.ReceiveCoolingPreliminary, sent[0].Function);
        Assert.Equal(pieceId, PacketData.FromBytes<Flows>(sent[0].Data).PieceId);
        Assert.Contains(sent, x => x.Function == Functions.ReceiveCoolingNewSetup && PacketData.FromBytes<CoolingNewSetup>(x.Data).PieceId == pieceId);
        // More than five final setups, each for this piece and at least one with more than three
        // open top headers; the last has all 19 top and bottom flows at zero.
        var setups = sent.Where(x => x.Function == Functions.ReceiveCoolingFinal).Select(x => PacketData.FromBytes<Flows>(x.Data)).ToList();
        Assert.True(setups.Count > 5, $"{setups.Count} setups");
        Assert.All(setups, x => Assert.Equal(pieceId, x.PieceId));
        Assert.Contains(setups, x => x.TopFlow.Count(f => f > 0) > 3);
        Assert.Equal(new short[19], setups[^1].TopFlow);
        Assert.Equal(new short[19], setups[^1].BottomFlow);

        // The database stores the piece as "S-" followed by its number.
        var id = "S-" + pieceId;
        try
        {
            var adapted = await db.ValrolorCoolingParameters.AsNoTracking().SingleAsync(x => x.Id == parameter.Id);
            // Delays changed from the row read before the piece, so adaptation ran.
            Assert.NotEqual(Delays(parameter), Delays(adapted));
            Assert.Equal(1, await db.CoolingReports.CountAsync(x => x.PieceId == id));
            Assert.True(await db.ValrolorCoolingArchives.CountAsync(x => x.PieceId == id) > 0);
            var adaptation = await db.ValrolorCoolingAdaptations.SingleAsync(x => x.PieceId == id);
            Assert.Equal(("3095", 2.0m), (adaptation.SteelGrade, adaptation.Thickness));
            Assert.NotNull(adaptation.CtAdp);
            Assert.Equal(4, await db.Database.SqlQuery<int>($"SELECT COUNT(*) AS Value FROM PM_PIECE_HIST_COOLING WHERE PIECE_ID = {id}").SingleAsync());
        }
        finally
        {
            // The doubled braces leave a literal {0} in the interpolated string, so
            // ExecuteSqlRawAsync passes id as a parameter while the table name is inserted
            // directly.
            foreach (var table in new[] { "valrolor_quenching_cr_app", "valrolor_cooling_archive", "valrolor_cooling_adaptation", "PM_PIECE_HIST_COOLING" })
                await db.Database.ExecuteSqlRawAsync($"DELETE FROM {table} WHERE piece_id = {{0}}", id);
            // The untracked copy read before the piece is attached and saved, which writes the
            // original delays back.
            db.Update(parameter);
            await db.SaveChangesAsync();
        }
    }

    /// <summary>
    /// Flattens the four arrays in the order top on, bottom on, top off, bottom off, so two rows
    /// can be compared as one sequence.
    /// </summary>
    static float[] Delays(ValrolorCoolingParameter parameter)
    {
        var (topOn, bottomOn, topOff, bottomOff) = parameter.GetArrays();
        return [.. topOn, .. bottomOn, .. topOff, .. bottomOff];
    }

    [Fact]
    public async Task PieceRemoved_ResetsTheStateMachine_ReadyForTheNextPiece()
    {
        // Two pieces in a row, so the second also proves the first removal left the machine
        // reusable.
        foreach (var pieceId in new[] { NewPieceId(), NewPieceId() + 1 })
        {
            await StateMachine.MillSetupRecieve(ControllerFixture.Setup(pieceId, 3095, 2.5f, 8f));
            var cycle = StateMachine.StartCoolingRecieve(pieceId, 8f);
            Assert.False(cycle.IsCompleted);
            // Four steps at 8 m/s move the head only to 12 m, so the piece is removed early in the
            // cycle.
            await ControllerFixture.Feed(8f, 200, 60, steps: 4);
            StateMachine.PieceRemovedRecieve();

            Assert.True(cycle.Wait(TimeSpan.FromSeconds(10)), "the cycle did not stop");
            // ResetStateMachine returns false once the removal has been handled.
            Assert.False(StateMachine.ResetStateMachine());
        }
        Assert.True(StateMachine.StartCoolingRecieve(1, 8f).IsCompleted); // no mill setup since the removal
    }
}
