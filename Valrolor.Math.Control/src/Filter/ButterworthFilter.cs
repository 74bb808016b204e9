/*
 * Runs a second-order IIR section in transposed direct form II, carrying two delay values in z
 * from one sample to the next. FilterArray feeds samples in order through Filter, so state
 * continues across calls.
 */
namespace Valrolor.Math.Control.Filter;

public class ButterworthFilter : IFilter
{
    public ButterworthFilter(ButterworthCoefs butterworthCoefs)
    {
        _butterworthCoefs=butterworthCoefs;
    }

    private ButterworthCoefs _butterworthCoefs;
    
    private double[] z = new double[2] ;

    public double Filter(double input)
    {
        // Retrieve filter coefficients
        double[] A = _butterworthCoefs.A;
        double[] B = _butterworthCoefs.B;

        // Implementing the filter logic
        double output = B[0] * input + z[0];
        z[0] = B[1] * input + z[1] - A[1] * output;
        z[1] = B[2] * input - A[2] * output;

        return output;
    }

    public double[] FilterArray(double[] inputArray)
    {
        double[] output = new double[inputArray.Length];
        for (int i = 0; i < inputArray.Length; i++)
        {
            output[i] = Filter(inputArray[i]);
        }
        return output;
    }
}
