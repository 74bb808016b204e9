/*
 * Adjusts a per-flow percentage array so that a predicted profile moves toward a target array at
 * chosen indices. The profile is recomputed after every change through Getting_Curve_Inputs,
 * Prediction.TemperaturesPrediction and Calculate_air_cooling_rate. Correction runs a fixed
 * sequence of optional passes, each switched on by a FlowCorrectionArgs flag: a first per-flow
 * correction, smoothing into averaged runs, trimming in one-percent steps around the hold
 * positions, and switching on further flows at a copied value. The passes share percuList, which
 * is changed in place, and the latest prediction, so each pass starts from what the earlier ones
 * left. Positions carries indices computed by one pass and read by later ones, and LastFlows keeps
 * the previous result for the smoothing fallback.
 */
using Calculations;
using Valrolor.Cyvelin.Calculation;
using Valrolor.Cyvelin.Calculations;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.Predictions;

namespace Valrolor.Cyvelin.FlowsCorrection;

public class FlowsCorrection
{
    /// <summary>
    /// Copy of the previous Correction result, taken at its end; it starts as all zeros, so on a
    /// first call the smoothing fallback writes 0.
    /// </summary>
    float[] LastFlows = new float[Constants.numFlow];

    /// <summary>
    /// Averages count elements from start, or every element from start to the end when count is 0,
    /// so a zero-length slice can't be requested; values 10, 20, 30 with start 1 and count 0 give
    /// 25. int, float and double elements are summed as double and any other element type throws
    /// NotSupportedException. With start equal to the length and count 0 the division is 0 by 0 and
    /// the result is NaN.
    /// </summary>
    static double AverageSlice<T>(T[] array, int start, int count = 0)
    {
        if (array == null) throw new ArgumentNullException("array");
        // start + count may equal the length exactly, which covers a slice ending on the last
        // element.
        if (start < 0 || count < 0 || start + count > array.Length)
        {
            throw new ArgumentOutOfRangeException();
        }

        double sum = 0;

        int end = count == 0 ? array.Length : start + count;
        for (int i = start; i < end; i++)
        {
            var value = array[i];

            if (value is int intValue)
            {
                sum += intValue;
            }
            else if (value is float floatValue)
            {
                sum += floatValue;
            }
            else if (value is double doubleValue)
            {
                sum += doubleValue;
            }
            else
            {
                throw new NotSupportedException($"Type { typeof(T) } not supported.");
            }
        }

        return sum / (end - start);
    }
    

    /// <summary>
    /// Flow Correction 
    /// </summary>
    public float[] Correction(float[] preMid ,float[] tempList, short[] swList, float[] percuList, float thickness, float speed, uint grade, FlowCorrectionArgs args, FlowBounds bounds, Positions positions)
    {
        // percuList is both modified and returned as the same array. It should hold
        // Constants.numFlow entries, and at least 19: the first pass reads numFlow flows,
        // smoothing writes through a tempPercu of that length, and index dist3 is read at the end.
        float tempDif1;
        float tempDif2;
        float tempDif3;
        int? nonZeroStart = 0;
        float NonZeroPercu;
        int count_sw;
        // flag_change and flag_sw record whether a switch-on pass changed a flow, and decide
        // whether the matching trim runs a second time.
        int flag_sw = 0;
        int flag_change = 0;
        // Fixed indices: dist1 and dist4 are target points in preMid and tempList, and dist3
        // bounds the flows handled by the distance tables and the continuous trim.
        int dist1 = 57;
        int dist4 = Constants.PositionShower[Constants.PositionShower.Length - 1];
        int dist3 = 18;

        //first C
        if (args.FirstC)
        {
            // Below dist3 each flow is compared at Constants.distance3 entries i and i+1 and
            // Constants.distance4 entry i, so distance3 needs at least dist3 + 1 entries. From
            // dist3 on, every flow uses the fixed points dist4 and dist1 with no third difference.
            for (int i = 0; i < Constants.numFlow; i++)
            {
                if (i < dist3)
                {
                    tempDif1 = preMid[Constants.distance3[i]] - tempList[Constants.distance3[i]];
                    tempDif2 = preMid[Constants.distance3[i + 1]] - tempList[Constants.distance3[i + 1]];
                    tempDif3 = preMid[Constants.distance4[i]] - tempList[Constants.distance4[i]];
                }
                else
                {
                    tempDif1 = preMid[dist4] - tempList[dist4];
                    tempDif2 = preMid[dist1] - tempList[dist1];
                    tempDif3 = 0;
                }

                // Only switched-on flows are corrected, with at most five re-predictions each.
                if (swList[i] == 1)
                {
                    count_sw = 0;
                    // The first two differences must come within 1 in either direction, while the
                    // third only counts when the prediction is more than 3 above target; the loop
                    // also stops once the flow leaves 0 to UpperPercent.
                    while (count_sw < 5 && percuList[i] <= bounds.UpperPercent && percuList[i] >= 0 && (Math.Abs(tempDif1) > 1 || Math.Abs(tempDif2) > 1 || tempDif3 > 3))
                    {
                        count_sw++;
                        // Adds the differences, the third weighted by one third: d1 = 2, d2 = 1.5,
                        // d3 = 6 raise the flow by 5.5. Results above UpperPercent are capped, and
                        // results below 10 switch the flow off by setting 0.
                        percuList[i] += tempDif1 + tempDif2/1 + tempDif3/3;
                        if (percuList[i] > bounds.UpperPercent)
                            percuList[i] = bounds.UpperPercent;
                        else if (percuList[i] < 10)
                            percuList[i] = 0;

                        // Each change is followed by the same chain: curve inputs from thickness
                        // and flows, a prediction for the grade, the air cooling rate step on it,
                        // then GetMiddleSpeedChangeAllPoints with flows and speed. Later passes
                        // repeat this chain.
                        List<float[]> cp = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList);
                        preMid = Prediction.TemperaturesPrediction(cp, grade);

                        preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                        Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);

                        // Recomputed so the loop condition sees the effect of the change.
                        if (i < dist3)
                        {
                            tempDif1 = preMid[Constants.distance3[i]] - tempList[Constants.distance3[i]];
                            tempDif2 = preMid[Constants.distance3[i + 1]] - tempList[Constants.distance3[i + 1]];
                            tempDif3 = preMid[Constants.distance4[i]] - tempList[Constants.distance4[i]];
                        }
                        else
                        {
                            tempDif1 = preMid[dist4] - tempList[dist4];
                            tempDif2 = preMid[dist1] - tempList[dist1];
                            tempDif3 = 0;
                        }
                    }
                }
            }
        }
        //flow smoothing 
        float[] tempPercu;

        // Freshly zeroed, so flows outside any nonzero run stay 0 after the copy back.
        tempPercu = new float[Constants.numFlow];

        if (args.Flag)
        {
            int tempCount;
            for (tempCount = 0; tempCount < Constants.numFlow; tempCount++)
            {
                // Flows under 25 are dropped first, so they neither open runs nor lower averages.
                if (percuList[tempCount] < 25)
                    percuList[tempCount] = 0;
            }
            // Clears a flow whose neighbours are both 0, over indices 1 to 17, reading index 18 as
            // the last right neighbour: 0, 30, 0 loses its 30, while 0, 30, 40, 0 keeps both.
            for (tempCount = 1; tempCount < 18; tempCount++)
            {
                if (percuList[tempCount] != 0 && percuList[tempCount - 1] == 0 && percuList[tempCount + 1] == 0)
                    percuList[tempCount] = 0;
            }

            // Holds one plus the start index of an open run of nonzero flows, with 0 meaning no
            // run is open, so a run at index 0 is stored as 1.
            nonZeroStart = 0;
            for (int i = 0; i < percuList.Length; i++)
            {
                // A run opens at a nonzero flow and closes at the next zero, where its flows are
                // replaced by their average: 0, 30, 40, 0 opens at index 1 (stored 2), closes at
                // index 3 with a slice from 1 of length 2, and writes 35 to indices 1 and 2.
                if (percuList[i] != 0 && nonZeroStart == 0)
                {
                    nonZeroStart = i + 1;
                }
                else if (percuList[i] == 0 && nonZeroStart != 0)
                {
                    float avg = (float)AverageSlice(percuList, nonZeroStart.Value - 1, i - nonZeroStart.Value + 1);
                    for (int j = nonZeroStart.Value - 1; j < i; j++)
                    {
                        tempPercu[j] = avg;
                    }
                    nonZeroStart = 0;
                }
            }

            // A run still open at the end reaches the last flow; count 0 makes AverageSlice
            // average to the end.
            if (nonZeroStart != 0)
            {
                float avg = (float)AverageSlice(percuList, nonZeroStart.Value - 1);
                for (int j = nonZeroStart.Value - 1; j < percuList.Length; j++)
                {
                    tempPercu[j] = avg;
                }
            }

            // Above UpperPercent is capped; at or below LowerPercent, values over 70 percent of it
            // are raised to it, values over 50 percent take the previous result at that index, and
            // the rest become 0. With LowerPercent 30: 25 becomes 30, 18 takes LastFlows, 12
            // becomes 0, and 0 stays 0.
            for (int count = 0; count < percuList.Length; count++)
            {
                percuList[count] = tempPercu[count];
                if (percuList[count] > bounds.UpperPercent)
                    percuList[count] = bounds.UpperPercent;
                else if (percuList[count] <= bounds.LowerPercent)
                {
                    if (percuList[count] > bounds.LowerPercent * 0.7)
                        percuList[count] = bounds.LowerPercent;
                    else if (percuList[count] > bounds.LowerPercent * 0.5)
                        percuList[count] = LastFlows[count];
                    else
                        percuList[count] = 0;
                }
            }
            // Re-predicts once so the later passes start from a prediction matching the smoothed
            // flows.
            preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);

            preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
            Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
        }
        //isotermal
        if (args.Isotermal)
        {
            // Stored on positions, where the start correction and the second isotermal trim read
            // it.
            positions.hold_first_pos_loc = CalcLoc.FindLoc(positions.Hold_First_Pos);

            // Compares the point two before Hold_End_Pos, so Hold_End_Pos must be at least 2.
            tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];
            int count3 = 0;
            // At most 40 rounds of one-percent steps, so no flow moves by more than 40; the loop
            // ends once the difference is within 1.
            while (Math.Abs(tempDif2) > 1 && count3 < 40)
            {
                count3++;
                if (tempDif2 > 0)
                {
                    // Nonzero flows from 0 through hold_first_pos_loc go up by 1, and a step
                    // reaching UpperPercent is undone, keeping flows strictly below it. Zero flows
                    // are skipped, so trimming never switches a flow on.
                    for (int tempCount = 0; tempCount <= positions.hold_first_pos_loc; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] < bounds.UpperPercent)
                        {
                            percuList[tempCount] = percuList[tempCount] + 1;
                            if (percuList[tempCount] >= bounds.UpperPercent)
                                percuList[tempCount] = percuList[tempCount] - 1;
                        }

                    }
                }

                // The mirror case lowers by 1 and undoes a step that reaches LowerPercent, so
                // trimming never switches a flow off.
                if (tempDif2 < 0)
                {
                    for (int tempCount = 0; tempCount <= positions.hold_first_pos_loc; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] > bounds.LowerPercent)
                        {

                            percuList[tempCount] = percuList[tempCount] - 1;
                            if (percuList[tempCount] <= bounds.LowerPercent)
                                percuList[tempCount] = percuList[tempCount] + 1;
                        }
                    }
                }
                List<float[]> cp = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList);
                preMid = Prediction.TemperaturesPrediction(cp, grade);

                preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];
            }
        }
        //start correction 

        if (args.FlagC2Iso)
        {
            // Reads positions.hold_first_pos_loc as the isotermal pass left it, or as passed in
            // when that pass is off.
            flag_change = 0;
            tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];
            // FindLastNonZero returns 0 when every flow is zero, and percuList[0] is then copied.
            int NonZeroPos = FindLastNonZero(percuList);
            NonZeroPercu = percuList[NonZeroPos];
            for (int i = 0; i < positions.hold_first_pos_loc; i++)
            {
                // While the hold point is more than 5 above target, each switched-on flow before
                // hold_first_pos_loc is set to the copied value in index order and the prediction
                // refreshed; falling below -20 switches that flow off by setting 0 and ends the
                // scan.
                if (tempDif2 > 5 && swList[i] == 1)
                {
                    flag_change = 1;
                    percuList[i] = NonZeroPercu;
                    preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);

                    preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                    Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                    tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];

                    if (tempDif2 < -20)
                    {
                        percuList[i] = 0;
                        break;
                    }

                }
            }
            // Needed because the overshoot case changes a flow after the last prediction.
            preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);

            preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
            Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
        }

        if (args.Isotermal)
        {
            // Trims again only when the start correction set a flow; this range stops before
            // hold_first_pos_loc.
            if (flag_change == 1)
            {

                tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];
                int count3 = 0;
                while (Math.Abs(tempDif2) > 1 && count3 < 40)
                {
                    count3++;
                    if (tempDif2 > 0)
                    {
                        for (int tempCount = 0; tempCount < positions.hold_first_pos_loc; tempCount++)
                        {
                            if (percuList[tempCount] != 0 && percuList[tempCount] < bounds.UpperPercent)
                            {
                                percuList[tempCount] = percuList[tempCount] + 1;
                                if (percuList[tempCount] >= bounds.UpperPercent)
                                    percuList[tempCount] = percuList[tempCount] - 1;
                            }

                        }
                    }

                    if (tempDif2 < 0)
                    {
                        for (int tempCount = 0; tempCount < positions.hold_first_pos_loc; tempCount++)
                        {
                            if (percuList[tempCount] != 0 && percuList[tempCount] > bounds.LowerPercent)
                            {

                                percuList[tempCount] = percuList[tempCount] - 1;
                                if (percuList[tempCount] <= bounds.LowerPercent)
                                    percuList[tempCount] = percuList[tempCount] + 1;


                            }

                        }
                    }
                    List<float[]> cp = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList);
                    preMid = Prediction.TemperaturesPrediction(cp, grade);

                    preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                    Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                    tempDif2 = preMid[positions.Hold_End_Pos - 2] - tempList[positions.Hold_End_Pos - 2];
                }
            }
        }
        if (args.IsContinues)
        {
            // Raised to at least 1 so hold_pos_loc - 1, where the trim range starts, is never
            // negative; FlagC2CLate reads it from positions.
            positions.hold_pos_loc = CalcLoc.FindLoc(positions.Hold_End_Pos);

            if (positions.hold_pos_loc == 0)
                positions.hold_pos_loc = 1;

            // Targets dist4 and trims flows from hold_pos_loc - 1 to dist3 - 1 with the same
            // one-percent steps, bound handling and 40-round limit.
            tempDif2 = preMid[dist4] - tempList[dist4];
            int count3 = 0;
            while (Math.Abs(tempDif2) > 1 && count3 < 40)
            {
                count3++;
                if (tempDif2 > 0)
                {
                    for (int tempCount = positions.hold_pos_loc - 1; tempCount < dist3; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] < bounds.UpperPercent)
                        {
                            percuList[tempCount] = percuList[tempCount] + 1;
                            if (percuList[tempCount] >= bounds.UpperPercent)
                                percuList[tempCount] = percuList[tempCount] - 1;
                        }

                    }
                }

                if (tempDif2 < 0)
                {
                    for (int tempCount = positions.hold_pos_loc - 1; tempCount < dist3; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] > bounds.LowerPercent)
                        {

                            percuList[tempCount] = percuList[tempCount] - 1;
                            if (percuList[tempCount] <= bounds.LowerPercent)
                                percuList[tempCount] = percuList[tempCount] + 1;
                        }

                    }
                }
                List<float[]> cp = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList);
                preMid = Prediction.TemperaturesPrediction(cp, grade);

                preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                tempDif2 = preMid[dist4] - tempList[dist4];
            }

        }
        if (args.FlagC2CFast)
        {
            // Becomes 1 only when a flow is set, which decides whether the continuous trim runs
            // again.
            flag_sw = 0;
            tempDif2 = preMid[dist1] - tempList[dist1];
            // FindFirstNonZero returns 0 when no flow is positive, and percuList[0] is then
            // copied.
            int NonZeroPos = FindFirstNonZero(percuList);
            NonZeroPercu = percuList[NonZeroPos];
            for (int i = 0; i < Constants.numFlow; i++)
            {
                // Over all flows, while the dist1 point is more than 5 above target, each
                // switched-on flow not already at the copied value is set to it; below -20 after a
                // change that flow becomes 0 and the scan stops.
                if (swList[i] == 1 && percuList[i] != NonZeroPercu && tempDif2 > 5)
                {
                    flag_sw = 1;
                    percuList[i] = NonZeroPercu;

                    preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);

                    preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                    Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                    tempDif2 = preMid[dist1] - tempList[dist1];

                    if (tempDif2 < -20)
                    {
                        percuList[i] = 0;
                        break;
                    }


                }
            }

            preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);
            preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
            Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
        }
        if (args.FlagC2CLate)
        {
            // Set unconditionally, so with IsContinues on the continuous trim repeats whenever
            // this pass runs.
            flag_sw = 1;
            tempDif2 = preMid[dist1] - tempList[dist1];
            int NonZeroPos = FindFirstNonZero(percuList);
            NonZeroPercu = percuList[NonZeroPos];
            // Reads positions.hold_pos_loc as the IsContinues pass left it, or as passed in; only
            // that flow is switched on, and only if it is off and its switch is on.
            if (percuList[positions.hold_pos_loc] == 0 && swList[positions.hold_pos_loc] == 1)
            {
                percuList[positions.hold_pos_loc] = NonZeroPercu;
                preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);
                preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
            }
            // Predicts again whether or not the flow changed.
            preMid = Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList), grade);
            preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
            Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
        }

        // Trims toward dist4 again after a switch-on pass has changed the flows.
        if (args.IsContinues && flag_sw == 1)
        {
            tempDif2 = preMid[dist4] - tempList[dist4];
            int count3 = 0;
            while (Math.Abs(tempDif2) > 1 && count3 < 40)
            {
                count3++;
                if (tempDif2 > 0)
                {
                    for (int tempCount = positions.hold_pos_loc - 1; tempCount < dist3; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] < bounds.UpperPercent)
                        {
                            percuList[tempCount] = percuList[tempCount] + 1;
                            if (percuList[tempCount] >= bounds.UpperPercent)
                                percuList[tempCount] = percuList[tempCount] - 1;
                        }

                    }
                }

                if (tempDif2 < 0)
                {
                    for (int tempCount = positions.hold_pos_loc - 1; tempCount < dist3; tempCount++)
                    {
                        if (percuList[tempCount] != 0 && percuList[tempCount] > bounds.LowerPercent)
                        {

                            percuList[tempCount] = percuList[tempCount] - 1;
                            if (percuList[tempCount] <= bounds.LowerPercent)
                                percuList[tempCount] = percuList[tempCount] + 1;
                        }

                    }
                }
                List<float[]> cp = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, percuList);
                preMid = Prediction.TemperaturesPrediction(cp, grade);

                preMid = Calculate_air_cooling_rate.Calc_air_cooling_rate(preMid);
                Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, percuList, speed);
                tempDif2 = preMid[dist4] - tempList[dist4];
            }
        }

        // Only the flow at dist3 gets this final bound: capped at UpperPercent, switched off below
        // 10.
        if (percuList[dist3] > bounds.UpperPercent)
            percuList[dist3] = bounds.UpperPercent;

        if (percuList[dist3] < 10)
            percuList[dist3] = 0; ;
        // Stores a copy, so later changes to the returned array, which is the caller's percuList
        // itself, don't alter what the next smoothing falls back on.
        LastFlows = (float[])percuList.Clone();
        return percuList;
    }

    /// <summary>
    /// Returns 0 when no flow is positive or the array is empty, so 0 can mean index 0 or no match;
    /// negative values are not counted.
    /// </summary>
    public static int FindFirstNonZero(float[] percu)
    {
        for (int i = 0; i < percu.Length; i++)
        {
            if (percu[i] > 0)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Scans from the end for any value other than zero, negatives included, returning 0 when every
    /// value is zero or the array is empty.
    /// </summary>
    public static int FindLastNonZero(float[] percu)
    {
        for (int i = percu.Length - 1; i >= 0; i--)
        {
            if (percu[i] != 0)
            {
                return i;
            }
        }
        return 0;
    }

}
