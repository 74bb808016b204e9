/*
 * Searches for main-valve flows whose predicted temperature profile best matches a target profile.
 * Optimize handles one zone, or two zones when quenching is isothermal. For each zone,
 * GenerateCandidates builds a grid of flow arrays, and ComputeError scores them in parallel
 * batches through the supplied flow-to-temperature function. GeneratePostCandidates then refines
 * the winner by sweeping one more valve. The first zone's result is copied into finalFlows, which
 * seeds the second zone's candidates. The returned flows are kept in previousFlows so that the
 * next call penalises valves that change between open and closed.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.Predictions;

namespace Valrolor.Cyvelin.FlowsCorrection;
public class FlowOptimizer
{
    /// <summary>
    /// Must be set before Optimize when quenching is isothermal, because it supplies the zone
    /// split.
    /// </summary>
    public IsoThermalValveIndices? CurrentThermalValveIndices { get; set; }
    /// <summary>
    /// Only the first NumMainFlows entries are searched and scored, while NumTotalFlows, the length
    /// of headStatus, sets the size of the arrays.
    /// </summary>
    public int NumMainFlows { get; } = 16;
    public int FlowStep { get; set; } = Constants.FlowOptimizationStepSize;
    public int FlowAdjustStep { get; set; } = Constants.FlowOptimizationStepsCount;
    private const float BaseSwitchPenalty = 50.0f; // Base penalty for switching
    private const float DecayRate = 0.05f; // Decay rate for penalty each cycle
    private float[] CurrentSwitchPenalty;
    private readonly Func<float[], float[], int, float[]> flowToTemperature;
    private readonly bool[] HeadStatus;
    private readonly CoolingStrategies CoolingStrategy;
    private readonly QuenchingStrategies QuenchingStrategy;
    /// <summary>
    /// Null until the first completed Optimize, so that first call adds no switching penalty.
    /// </summary>
    private float[] previousFlows;
    private FlowBounds[] FlowBounds;
    private int NumTotalFlows;


    public FlowOptimizer(
        Func<float[], float[], int, float[]> flowToTempFunc,
        bool[] headStatus,
        CoolingStrategies cooling,
        QuenchingStrategies quenching,
        FlowBounds[] flowBounds)
    {
        flowToTemperature = flowToTempFunc;
        HeadStatus = headStatus;
        CoolingStrategy = cooling;
        QuenchingStrategy = quenching;
        NumTotalFlows = headStatus.Length;
        CurrentSwitchPenalty = new float[NumMainFlows];
        FlowBounds = flowBounds;
    }

    /// <summary>
    /// Scans strictly after index, up to lastValueIndex exclusive, for a valve whose HeadStatus is
    /// true, and returns -1 if there is none.
    /// </summary>
    int GetFirstActiveValveAfterIndex(int index, int lastValueIndex)
    {
        for (int i = index + 1; i < lastValueIndex; i++)
        {
            if (HeadStatus[i])
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Mirror of GetFirstActiveValveAfterIndex: scans downward from index - 1 to firstValveIndex
    /// inclusive.
    /// </summary>
    int GetFirstActiveValveBeforeIndex(int index, int firstValveIndex)
    {
        for (int i = index - 1; i >= firstValveIndex; i--)
        {
            if (HeadStatus[i])
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// A lastValveIndex of 0 means NumMainFlows. Returns the first index with a positive flow, or
    /// -1.
    /// </summary>
    int FirstActiveShower(float[] flows, int firstValveIndex = 0, int lastValveIndex = 0)
    {
        if (lastValveIndex == 0) lastValveIndex = NumMainFlows;
        for (int i = firstValveIndex; i < lastValveIndex; i++)
        {
            if (flows[i] > 0)
                return i;
        }
        return -1;
    }

    int LastActiveShower(float[] flows, int firstValveIndex = 0, int lastValveIndex = 0)
    {
        if (lastValveIndex == 0) lastValveIndex = NumMainFlows;
        for (int i = lastValveIndex - 1; i >= firstValveIndex; i--)
        {
            if (flows[i] > 0)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Changes initialFlows in place before it builds the candidates. Every candidate starts as a
    /// copy of prevZoneFlows, so valves outside the stable run, the deviated valve and the
    /// secondary valve keep the values in prevZoneFlows. Returns null when the zone has no positive
    /// flow.
    /// </summary>
    List<float[]> GenerateCandidates(float[] initialFlows, int firstValveIndex, int lastValveIndex, bool allowValveClosing, float[] prevZoneFlows)
    {
        List<int> ComputeFlowBound(Func<FlowBounds, int> boundSelector)
        {
            var flowBounds = new List<int>();

            for (int i = firstValveIndex; i < lastValveIndex && i < FlowBounds.Length; i++)
                flowBounds.Add(boundSelector.Invoke(FlowBounds[i]));

            return flowBounds;
        }

        // The sweep limits span the loosest bounds of any valve in the zone: the smallest lower
        // bound and the largest upper bound.
        int lowestBound = ComputeFlowBound(b => b.Lower).Min();
        int highestBound = ComputeFlowBound(b => b.Upper).Max();

        bool early = CoolingStrategy == CoolingStrategies.Fast;

        // Find first active shower and apply the value to deactivated valves
        int first = FirstActiveShower(initialFlows, firstValveIndex, lastValveIndex);
        float firstValue = first >= 0 ? initialFlows[first] : 0;

        int last = LastActiveShower(initialFlows, firstValveIndex, lastValveIndex);
        // For Fast, enabled valves before the first flowing one take its value. Otherwise, enabled
        // valves after the last flowing one take the first flowing valve's value.
        if (early)
        {
            for (int i = firstValveIndex; i < first; i++)
                if (HeadStatus[i])
                    initialFlows[i] = firstValue;
        }
        else
        {
            for (int i = lastValveIndex - 1; i > last; i--)
                if (HeadStatus[i])
                    initialFlows[i] = firstValue;
        }

        first = FirstActiveShower(initialFlows, firstValveIndex, lastValveIndex);
        last = LastActiveShower(initialFlows, firstValveIndex, lastValveIndex);
        // Reached only when no valve in the zone has a positive flow, even after the fill-in
        // above.
        if (first < 0 || last < 0) return null;

        // Snapped to a multiple of FlowStep and kept within the bounds. For example, 37 with a step
        // of 5 gives 35, and the sweep then covers 15 to 55 before clamping to the bounds.
        var baseFlow = Math.Clamp(MathF.Round((early ? initialFlows[first] : initialFlows[last]) / FlowStep) * FlowStep, lowestBound, highestBound);

        // The stable value sweeps FlowAdjustStep steps either side of baseFlow, cut at the bounds.
        var minFlow = MathF.Max(lowestBound, baseFlow - FlowAdjustStep * FlowStep);
        var maxFlow = MathF.Min(highestBound, baseFlow + FlowAdjustStep * FlowStep);

        // Fast: valves first to last - 1 form the stable run and last is the deviated valve.
        // Otherwise: first + 1 to last are stable and first deviates. For example, with first 2
        // and last 7 under Fast, valves 2 to 6 are stable and valve 7 deviates.
        int rangeStart = early ? first : first + 1;
        int rangeEnd = early ? last : last + 1;

        int deviatedIndex = early ? last : first;
        // The next enabled valve beyond the deviated one, or -1 if there is none.
        int secondaryIndex = early ? GetFirstActiveValveAfterIndex(deviatedIndex, lastValveIndex) : GetFirstActiveValveBeforeIndex(deviatedIndex, firstValveIndex);

        var candidates = new List<float[]>();

        // Each stable value yields an optional base candidate, one candidate per swept value for
        // the deviated valve, and one per swept value for the secondary valve. For example, with 9
        // stable values, bounds 0 to 100 and a step of 10, that gives 9 * (1 + 11 + 11) = 207
        // candidates.
        for (float stableValue = minFlow; stableValue <= maxFlow; stableValue += FlowStep)
        {
            var baseCandidate = (float[])prevZoneFlows.Clone();
            for (int j = rangeStart; j < rangeEnd; j++)
                if (HeadStatus[j])
                    baseCandidate[j] = stableValue;
            
            // seconderty stable valve closed condition
            if (allowValveClosing) candidates.Add(baseCandidate);
            
            // stable valve single change
            for (int otherValue = lowestBound; otherValue <= highestBound; otherValue += FlowStep)
            {
                var candidate = (float[])baseCandidate.Clone();
                candidate[deviatedIndex] = otherValue;
                candidates.Add(candidate);
            }

            // secondary stable valve changes
            if (secondaryIndex >= 0)
                for (int otherValue = lowestBound; otherValue <= highestBound; otherValue += FlowStep)
                {
                    var candidate = (float[])baseCandidate.Clone();
                    // The deviated valve lies outside the stable run, so it has to be set to the
                    // stable value here explicitly.
                    candidate[deviatedIndex] = stableValue;
                    candidate[secondaryIndex] = otherValue;
                    candidates.Add(candidate);
                }
        }

        return candidates;
    }

    /// <summary>
    /// Steps by FlowStep from a toward b. b is included only when the distance is a whole number of
    /// steps, so 20 to 35 with a step of 10 gives 20 and 30, and a equal to b gives just a.
    /// </summary>
    IEnumerable<int> GetRangeInclusive(int a, int b)
    {
        var result = new List<int>();
        int step = (a <= b) ? FlowStep : -FlowStep;
        for (int i = a; (step > 0) ? i <= b : i >= b; i += step)
            result.Add(i);
        return result;
    }

    /// <summary>
    /// Sweeps the second active valve past the edge of the stable run, from the flow of the valve
    /// next to it toward the edge value, within the zone's valves. Returns null if either valve is
    /// missing.
    /// </summary>
    List<float[]> GeneratePostCandidates(float[] initialFlows, int firstValveIndex, int lastValveIndex)
    {
        List<float[]> allCandidates = new();

        bool early = CoolingStrategy == CoolingStrategies.Fast;

        // The edge valve of the stable run: the last flowing valve for Fast, otherwise the first.
        // The two selected valves are the next two enabled valves inward from it.
        var first = early ? LastActiveShower(initialFlows, firstValveIndex, lastValveIndex) : FirstActiveShower(initialFlows, firstValveIndex, lastValveIndex);

        Func<int, int> validValveSelector = early
            ? idx => GetFirstActiveValveBeforeIndex(idx, firstValveIndex)
            : idx => GetFirstActiveValveAfterIndex(idx, lastValveIndex);

        var deviatedIndex = validValveSelector(first);
        if (deviatedIndex < 0) return null;

        var secondIndex = validValveSelector(deviatedIndex);
        if (secondIndex < 0) return null;

        var baseValue = initialFlows[first];

        // Truncated to an integer, so the sweep runs in whole steps starting at the second valve's
        // flow.
        var firstValue = (int)initialFlows[secondIndex];

        foreach (var otherValue in GetRangeInclusive(firstValue, (int)baseValue))
        {
            var candidate = (float[])initialFlows.Clone();
            candidate[deviatedIndex] = otherValue;
            allCandidates.Add(candidate);
        }

        return allCandidates;
    }


    /// <summary>
    /// Returns the best flows found. In two-zone mode the result holds both zones, because the
    /// second zone's candidates start from the first zone's winner.
    /// </summary>
    public float[] Optimize(float[] initialFlows, float[] targetTemp)
    {
        if (QuenchingStrategy == QuenchingStrategies.Isothermal && CurrentThermalValveIndices == null)
            throw new ArgumentNullException(nameof(CurrentThermalValveIndices));


        float[] bestFlows = new float[NumTotalFlows];
        object candidatesLocker = new();

        // handling optimization per zone
        float[] finalFlows = new float[NumTotalFlows];

        // Isothermal quenching runs two passes, one per zone. Every other strategy searches valves
        // 0 to NumMainFlows in one pass.
        var totalZoneProcessed = QuenchingStrategy == QuenchingStrategies.Isothermal ? 2 : 1;

        for (var zoneProcess = 0; zoneProcess < totalZoneProcessed; zoneProcess++)
        {
            int firstValveIndex, lastValveIndex;
            bool allowValveClose = true;
            if (QuenchingStrategy == QuenchingStrategies.Continuous)
            {
                firstValveIndex = 0;
                lastValveIndex = NumMainFlows;
            }
            else if (zoneProcess == 0)
            {
                firstValveIndex = 0;
                lastValveIndex = CurrentThermalValveIndices.FirstZoneLastValve;
                // The first isothermal zone ends before FirstZoneLastValve, and it gets no base
                // candidate that keeps the deviated valve at its prior value.
                allowValveClose = false;

            }
            else
            {
                firstValveIndex = CurrentThermalValveIndices.SecondZoneFirstIndex;
                lastValveIndex = NumMainFlows;
            }

            var candidates = GenerateCandidates(initialFlows, firstValveIndex, lastValveIndex, allowValveClose, finalFlows);

            // With no positive flow in the second zone, the first zone's result is kept.
            if (candidates == null)
            {
                // If even the first zone has no flow, the input array is returned as it stands,
                // with any fill-in made by GenerateCandidates, and previousFlows is not updated.
                if (zoneProcess == 0)
                    return initialFlows;
                break;
            }

            float bestError = float.MaxValue;
            int bestIndex = 0;
            int total = candidates.Count;
            // Candidates are split into BagSize contiguous slices. For example, 207 candidates
            // with a BagSize of 8 give 26 per batch, and the last batch stops at index 206.
            int numBatches = TemperaturePredictionEngines.BagSize;
            int maxIterations = (int)Math.Ceiling((double)total / numBatches);
            Parallel.For(0, numBatches, batchIndex =>
            {
                float localBestError = float.MaxValue;
                int localBestIdx = 0;

                for (int counter = 0; counter < maxIterations; counter++)
                {
                    int i = counter + batchIndex * maxIterations;
                    if (i < candidates.Count)
                    {
                        // The batch index is passed on as the prediction function's bag index.
                        // ComputeError also clamps the candidate array in place.
                        float error = ComputeError(candidates[i], targetTemp, batchIndex, firstValveIndex, lastValveIndex);
                        if (error < localBestError)
                        {
                            localBestError = error;
                            localBestIdx = i;
                        }
                    }
                }

                // Merges each batch's best result under the lock. Because the comparison is
                // strict, a tie between batches goes to whichever batch finishes first.
                lock (candidatesLocker)
                {
                    if (localBestError < bestError)
                    {
                        bestError = localBestError;
                        bestIndex = localBestIdx;
                    }
                }
            });

            // comparing results
            var intermediateFlowWithZero = candidates[bestIndex];
            // The post pass chooses bestFlows by itself. If GeneratePostCandidates returns null,
            // bestFlows stays at the main search's winner.
            bestFlows = intermediateFlowWithZero;
            bestError = float.MaxValue;
            var allCandidates = GeneratePostCandidates(intermediateFlowWithZero, firstValveIndex, lastValveIndex);
            if (allCandidates != null)
            {
                foreach (var candidate in allCandidates)
                {
                    // The post pass runs sequentially and always uses bag index 0.
                    var candidateError = ComputeError(candidate, targetTemp, 0, firstValveIndex, lastValveIndex);

                    if (candidateError < bestError)
                    {
                        bestFlows = candidate;
                        bestError = candidateError;
                    }
                }
            }

            // copying the first zone best flows to the final flows
            if (QuenchingStrategy != QuenchingStrategies.Continuous && zoneProcess == 0)
            {
                // The whole array is copied, so the second pass builds its candidates on top of
                // the first zone's winner.
                Array.Copy(bestFlows, finalFlows, bestFlows.Length);
            }
        }

        // Kept for the switching penalty in the next call.
        previousFlows = (float[])bestFlows.Clone();
        return bestFlows;
    }

    /// <summary>
    /// The first and last sample index covered by valve i, taken from Constants tables.
    /// </summary>
    private static (int, int) GetIndices(int i) => (Constants.distance1[i], Constants.distance4[i]);


    /// <summary>
    /// Clamps every entry of flows in place before predicting. A positive flow below Lower is
    /// raised and anything above Upper is lowered, while zero stays zero. For example, with bounds
    /// 20 to 80: 10 becomes 20, 0 stays 0 and 95 becomes 80.
    /// </summary>
    float ComputeError(float[] flows, float[] targetTemperature, int bagIndex, int firstValveIndex, int lastValveIndex)
    {
        for (int i = 0; i < flows.Length; i++)
        {
            if (flows[i] > 0 && flows[i] < FlowBounds[i].Lower)
                flows[i] = FlowBounds[i].Lower;
            else if (flows[i] > FlowBounds[i].Upper)
                flows[i] = FlowBounds[i].Upper;
        }

        var predictedTemps = flowToTemperature(flows, targetTemperature, bagIndex);
        float mainTempError = 0; // RMSE per valve for start - end temperatures
        // Adds up, across the zone's valves, the RMSE over each valve's inclusive sample range.
        // For example, s = 3 and e = 6 average over 4 samples.
        for (int k = firstValveIndex; k < lastValveIndex; k++)
        {
            var (s, e) = GetIndices(k);
            float sumSq = 0;
            for (int i = s; i <= e; i++)
            {
                sumSq += MathF.Pow(predictedTemps[i] - targetTemperature[i], 2);
            }
            mainTempError += MathF.Sqrt(sumSq / (e - s + 1));
        }

        float switchingPenalty = 0;
        // Only valves inside the zone are compared, and only once an earlier Optimize has stored
        // previousFlows.
        if (previousFlows != null)
        {
            for (int i = firstValveIndex; i < lastValveIndex; i++)
            {
                // Each valve that changes open state adds BaseSwitchPenalty.
                bool wasOpen = previousFlows[i] > 0;
                bool isOpen = flows[i] > 0;

                if (wasOpen != isOpen)
                {
                    switchingPenalty += BaseSwitchPenalty;
                }
            }
        }

        return mainTempError + switchingPenalty;
    }
}
