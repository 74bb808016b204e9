/*
 * Builds one input vector per field sample: the thickness followed by a prefix of percu that
 * lengthens each time the sample index passes a threshold in arr.
 */
using Valrolor.Cyvelin.DataLayer.Models;

namespace Calculations
{
    public static class Getting_Curve_Inputs
    {
        public static List<float[]> Get_Curve_Inputs(float thickness, float[] percu)
        {
            List<float[]>  curveInputs= new List<float[]>();
            int[] arr= new int[]{6,8,11,13,15,17,20,22,24,27,29,31,33,36,38,40,44,46,49,68};

            for (int j = 0;  j< Constants.NoOfFieldSamples; j++)
            {
                // Index of the first threshold above j, e.g. j=5 gives 0 and j=6 gives 1; from
                // j=68 on FindIndex returns -1 and Take yields nothing.
                int count = Array.FindIndex(arr, t => j < t);
                curveInputs.Add(((new float[]{thickness}).Concat(percu.Take(count))).ToArray());
            }

            return curveInputs;
        }
    }

}
