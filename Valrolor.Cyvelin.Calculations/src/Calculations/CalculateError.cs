/*
 * Returns firstTemp minus result; positive when the result is lower.
 */
namespace Calculations
{
    public static class CalculateError
    {
        public static float CalcError(float firstTemp, float result)
        {
            return firstTemp - result;
        }
    }
}
