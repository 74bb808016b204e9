using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Xunit;

namespace Valrolor.Tests.DataLayer;

public class EntityTests
{
    /// <summary>
    /// 19 values, from start to start + 18.
    /// </summary>
    static float?[] Values(float start) => Enumerable.Range(0, 19).Select(i => (float?)(start + i)).ToArray();

    [Fact]
    public void ValrolorCoolingAdaptation_FromArrayAndGetArrays_KeepTheValveOrder_NullKeepsTheValue()
    {
        var adaptation = new ValrolorCoolingAdaptation { TopValve1DelayOn = 9 };
        var topOn = Values(0);
        // A null entry leaves the current value in place, so valve 1 keeps 9.
        topOn[0] = null;

        adaptation.FromArray(topOn, Values(100), Values(200), Values(300));

        Assert.Equal(9m, adaptation.TopValve1DelayOn);
        Assert.Equal(1m, adaptation.TopValve2DelayOn);
        // Bottom valve 19 is index 18 of the second array: 100 + 18.
        Assert.Equal(118m, adaptation.BottomValve19DelayOn);
        Assert.Equal(202m, adaptation.TopValve3DelayOff);
        Assert.Equal(318m, adaptation.BottomValve19DelayOff);
        var (on1, on2, off1, off2) = adaptation.GetArrays();
        Assert.Equal([9f, .. Values(0).Skip(1)], on1);
        Assert.Equal(Values(100), on2);
        Assert.Equal(Values(200), off1);
        Assert.Equal(Values(300), off2);
        Assert.All(new ValrolorCoolingAdaptation().GetArrays().topOn, v => Assert.Null(v));
    }

    [Fact]
    public void ValrolorCoolingParameter_FromArrayAndGetArrays_KeepTheValveOrder()
    {
        float[] V(float start) => Values(start).Select(v => v!.Value).ToArray();
        var parameter = new ValrolorCoolingParameter();

        parameter.FromArray(V(0), V(100), V(200), V(300));

        Assert.Equal(1m, parameter.TopValve2DelayOn);
        Assert.Equal(100m, parameter.BottomValve1DelayOn);
        Assert.Equal(201m, parameter.TopValve2DelayOff);
        Assert.Equal(318m, parameter.BottomValve19DelayOff);
        var (on1, on2, off1, off2) = parameter.GetArrays();
        // The arrays come back in the order topOn, bottomOn, topOff, bottomOff.
        Assert.Equal([.. V(0), .. V(100), .. V(200), .. V(300)], on1.Concat(on2).Concat(off1).Concat(off2));
    }

    [Fact]
    public void ValrolorCoolingFlowsBound_StoresFlowsAndReadsPercentBounds()
    {
        var bounds = new ValrolorCoolingFlowsBound();
        // The asserted numbers fit flow = 2 × percent. FlowBounds(2, 52) for valve 3 stores 4 and
        // 104.
        bounds.FromArray(Enumerable.Range(0, 19).Select(i => new FlowBounds(i, 50 + i)).ToArray());

        Assert.Equal(4, bounds.Min3);
        Assert.Equal(104, bounds.Max3);
        // 15 is odd. Read back it becomes percent 7 and flow 14.
        bounds.Max2 = 15;
        var read = bounds.GetArray();
        Assert.Equal((36, 136), (read[18].Lower, read[18].Upper));
        Assert.Equal((7, 14), (read[1].UpperPercent, read[1].Upper));
    }

    [Fact]
    public void ValrolorCoolingStrategy_CodesAndDecodesTheStrategies()
    {
        (QuenchingStrategies, CoolingStrategies) Decode(byte code) => new ValrolorCoolingStrategy { Strategy = code }.GetStrategy();

        Assert.Equal((QuenchingStrategies.Continuous, CoolingStrategies.Fast), Decode(1));
        Assert.Equal((QuenchingStrategies.Continuous, CoolingStrategies.Late), Decode(2));
        Assert.Equal((QuenchingStrategies.Isothermal, CoolingStrategies.Fast), Decode(3));
        // Code 0 and the unknown code 9 both fall back to Continuous/Fast.
        Assert.Equal((QuenchingStrategies.Continuous, CoolingStrategies.Fast), Decode(0));
        Assert.Equal((QuenchingStrategies.Continuous, CoolingStrategies.Fast), Decode(9));

        Assert.Equal(0, ValrolorCoolingStrategy.GetStrategyId(QuenchingStrategies.Isothermal, CoolingStrategies.Fast, false));
        Assert.Equal(1, ValrolorCoolingStrategy.GetStrategyId(QuenchingStrategies.Continuous, CoolingStrategies.Fast, true));
        Assert.Equal(2, ValrolorCoolingStrategy.GetStrategyId(QuenchingStrategies.Continuous, CoolingStrategies.Late, true));
        // Isothermal with Late still gets 3, which decodes as Isothermal/Fast.
        Assert.Equal(3, ValrolorCoolingStrategy.GetStrategyId(QuenchingStrategies.Isothermal, CoolingStrategies.Late, true));
    }

    [Fact]
    public void PmPieceHistCooling_FromArray_FillsTheRow()
    {
        var flows = Enumerable.Range(1, 19).Select(i => i + 0.25).ToArray();

        var top = PmPieceHistCooling.FromArray("P1", flows, FlowPositions.Top, FlowTypes.Setup);
        var bottom = PmPieceHistCooling.FromArray("P1", flows, FlowPositions.Bottom, FlowTypes.Measure);

        Assert.Equal(("P1", "TOP", "SETUP"), (top.PieceId, top.Position, top.Type));
        // Bottom is written "BOT", not "BOTTOM".
        Assert.Equal(("BOT", "MEASURE"), (bottom.Position, bottom.Type));
        // The .25 survives the conversion from double to decimal.
        Assert.Equal((1.25m, 19.25m), (top.Flow1, top.Flow19));
        Assert.Equal(Environment.MachineName, top.Station);
    }
}
