/*
 * Predicts speed by extrapolating the latest change linearly over a set number of periods.
 */
namespace Valrolor.Math.Control;

public class SpeedPredictor
{
    private float lastSpeed;
    private readonly float _timePeriod;
    private readonly float _noPeroids;
    public static SpeedPredictor Instance { get; set; }
    public SpeedPredictor(float timePeriod, float noPeriods)
    {
        _timePeriod = timePeriod;
        _noPeroids = noPeriods;
    }

    public float GetPredictSpeed(float currentSpeed)
    {
        float returnValue ;
        if (lastSpeed == 0)
        {
            returnValue = currentSpeed;
            
        }
        else
        {
            // With lastSpeed 10, currentSpeed 12, noPeriods 3 and timePeriod 0.5: 12 + 2·3·0.5 =
            // 15. A previous speed of exactly 0 returns the current speed.
            returnValue = currentSpeed + (currentSpeed - lastSpeed) * _noPeroids * _timePeriod;
        }
        lastSpeed = currentSpeed;
        return returnValue;
    }
}
