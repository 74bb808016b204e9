/*
 * Picks one value per output position, from zero when allowed and the grid min, min+step, … up to
 * max, so that their sum lands closest to y. Search visits every combination depth-first, scoring
 * the absolute sum error plus switchingCost for each position that moves between zero and non-zero
 * relative to previous. previous is reversed on entry and the result reversed on return, keeping
 * positions aligned with the caller's order.
 */
namespace Valrolor.Math.Control;

public static class InputSolver
{
    public static double[] BruteForce(double y, double min, double max, double step, int outputs,double[] previous=null,double switchingCost=0, bool allowZeroOutput=true)
    {
        double bestError = double.MaxValue;
        double[] bestSolution = new double[outputs];
        double[] current = new double[outputs];
        if (previous!=null)
        {
            previous = previous.Reverse().ToArray();
        }
        var allowedValues = new List<double>();
        
        void Search(int index, double currentSum)
        {
            if (index == outputs)
            {
                // Calculate base error
                double adjustedError = System.Math.Abs(currentSum - y);
                
                // Penalize switching between zero and non-zero solutions
                if (previous!=null && switchingCost > 0)
                {
                    for (int i = 0; i < outputs; i++)
                    {
                        bool wasZero = previous[i] == 0;
                        bool isZero = current[i] == 0;
                        
                        // Add penalty only when switching between zero and non-zero
                        if (wasZero != isZero)
                        {
                            adjustedError += switchingCost;
                        }
                    }
                }
                
                // Strict comparison keeps the first combination found among equal scores.
                if (adjustedError < bestError)
                {
                    bestError = adjustedError;
                    Array.Copy(current, bestSolution, outputs);
                }
                return;
            }
            
            foreach (var value in allowedValues)
            {
                double newSum = currentSum + value;
                
                // Skips a value once the partial sum already overshoots y by more than the best
                // score so far.
                if (newSum - y > bestError)
                    continue;
                
                current[index] = value;
                Search(index + 1, newSum);
            }
        }
        if (allowZeroOutput)
        {
            allowedValues.Add(0);
        }
        // step must be positive for this loop to end; min 0, max 1, step 0.5 gives 0, 0.5, 1.
        for (double val = min; val <= max; val += step)
        {
            allowedValues.Add(val);
        }

        
        Search(0, 0);
        return bestSolution.Reverse().ToArray(); 
    }
}
