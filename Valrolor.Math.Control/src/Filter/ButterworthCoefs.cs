/*
 * Coefficient pair that ButterworthFilter reads on every sample.
 */
namespace Valrolor.Math.Control.Filter;

public class ButterworthCoefs
{
    public ButterworthCoefs(double[] a, double[] b)
    {
        A = a;
        B = b;
    }

    public double[] A { get; set; }

    public double[] B { get; set; }
}
