/*
 * Contract for filtering single samples or a whole array.
 */
namespace Valrolor.Math.Control.Filter;

public interface IFilter
{
    double Filter(double input);
    double[] FilterArray(double[] inputArray);
}
