/*
 * Adjusts temperature profiles of at least 68 points in place. One pass removes any rise along the
 * profile using an average end slope. The other rescales points 1 to 67 by powers of a speed
 * change, with an exponent that grows point by point and faster under high-flow zones.
 */
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Calculation;

public static class Calculate_air_cooling_rate
{
    public static float[] Calc_air_cooling_rate(float[] tempPre)
    {
        // Mean of the slope over points 0 to 4 and over 55 to 65, e.g. (-10/5 + -22/11)/2 = -2.
        float m1 = ((tempPre[4] - tempPre[0]) / 5f + (tempPre[65] - tempPre[55]) / 11f) / 2f;
        for (int i = 0; i < 66; i++)
        {
            float t = tempPre[i];
            float t1 = tempPre[i+1];
            // A rise becomes the current value minus |m1|, so the next point ends below it; when
            // m1 is zero the rise stays. Each step reads the value the previous step corrected.
            if(t1>t)
            {
                if(m1<0)
                {
                    t1 = t+m1;
                    tempPre[i+1]=t1;
                }
                else if (m1>0)
                {
                    t1 = t-m1;
                    tempPre[i+1]=t1;
                }
            }
        } 

        return tempPre;
    }

    public static void GetMiddleSpeedChangeAllPoints(float[] preMid, float[] flows, float speed_change)
    {
        // All points are computed from the snapshot, so overwritten entries never feed later ones,
        // while cnt carries the growing exponent across all 67 calls.
        float[] snapshot = (float[])preMid.Clone();
        float cnt = 0.0f;
        for (int i = 0; i < 67; i++)
            preMid[i + 1] = (float)Get_Pre_Middle_Speed_Change(snapshot, flows, speed_change, i, ref cnt);

    }

    public static double Get_Pre_Middle_Speed_Change
        (float[] pre_Middle_Speed_Change, float[] flows, float speed_change, int i, ref float cnt)
    {
        double calc_Mid_Middle_Speed_Change = 0;
        List<int> zones = new List<int>();
        float maxFlow;
        // Collects at most two zones whose distance1 to distance3 range holds i; with none,
        // maxFlow is 0.
        for (int k = 0; k < flows.Length; k++)
        {
            if (i >= Constants.distance1[k] && i <= Constants.distance3[k])
            {
                zones.Add(k);
                if (zones.Count >= 2) break;

            }
        }

        if (zones.Count == 1)
            maxFlow = flows[zones[0]];
        else if (zones.Count == 2)
            maxFlow = Math.Max(flows[zones[0]], flows[zones[1]]);
        else
            maxFlow = 0; // not found

        // Below 25 the exponent grows by 0.00174, otherwise by 0.013, so with speed_change 1.1 a
        // first low-flow point is multiplied by about 1.00017.
        if (maxFlow < 25)
        {
            cnt = cnt + 0.00174f;
            calc_Mid_Middle_Speed_Change = pre_Middle_Speed_Change[i + 1] * Math.Pow(speed_change, cnt);
        }
        else
        {
            cnt = cnt + 0.013f;
            calc_Mid_Middle_Speed_Change = pre_Middle_Speed_Change[i + 1] * Math.Pow(speed_change, cnt);
        }

        return calc_Mid_Middle_Speed_Change;
    }
}
