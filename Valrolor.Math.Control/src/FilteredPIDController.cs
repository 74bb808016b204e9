/*
 * Computes a PID output whose error derivative passes through a first-order low-pass set by N and
 * the step length. Each Compute updates the integral, filtered derivative and previous error,
 * optionally logs a row, and backs out that step's integral when the output reaches min or max.
 * SaturationHappend undoes the latest integral step at most once, and SaveLog writes logged rows
 * as CSV.
 */
namespace Valrolor.Math.Control;

public class FilteredPIDController : Ipid
{
    public FilteredPIDController(double ts, double kp, double ki, double kd, double n,bool log=false,double min=double.NegativeInfinity,double max=double.PositiveInfinity)
    {
        Kp = kp;
        Ki = ki;
        Kd = kd;
        Ts = ts;
        lastDt = ts;
        N = n;
        _log = log;
        _max = max;
        _min = min;
        if (_log)
        {
            Log =new List<(double, double, double, double)>();
        }
        
    }
    public List<(double CT, double Error, double Integral, double PIDOutput)>? Log { get; set; }
    public double Compute(double setpoint, double measurement, double dt = 0)
    {
        double error = setpoint - measurement;

        // A dt of 0, the default, falls back to the fixed sample time Ts; lastDt keeps the step
        // actually used for SaturationHappend.
        double deltaTime = dt == 0 ? Ts : dt;
        lastDt = deltaTime;
        
        
        double proportional = Kp * error;

        
        integral += error * deltaTime;
        double integralTerm = Ki * integral;

        double derivative = (error - prevError) / deltaTime;
        // Smoothing weight for the new derivative: with deltaTime 0.1 and N 10, alpha is 0.1 /
        // (0.1 + 0.1) = 0.5, so half the new raw derivative mixes with half the old value.
        double alpha = deltaTime / (deltaTime + (1 / N));  

        prevDerivative = (alpha * derivative) + ((1 - alpha) * prevDerivative);  
        double derivativeTerm = Kd * prevDerivative;

        prevError = error;  

        double output = proportional + integralTerm + derivativeTerm;

        if (_log)
        {
            // The measurement is stored in the CT slot.
            Log.Add((measurement,error,integral,output));
        }
        // Clamping anti-windup: reaching either bound backs out this step's integral contribution,
        // using the error just stored in prevError.
        // The step is then already undone, so SaturationHappend leaves it alone.
        if ((output <= _min || output >= _max))
        {
            integral -=  prevError*deltaTime;
            IsComputed = false;
        }
        else
        {
            IsComputed = true;
        }
        return output;
    }

    public void SaturationHappend()
    {
        // IsComputed is true only after an unclamped Compute, so repeated calls, or a call after
        // the clamp branch already subtracted, change nothing.
        if (IsComputed)
        {
            integral -= prevError * lastDt;
            IsComputed = false;
        }
    }
    public void SaveLog()
    {
        if (_log)
        {
            using (StreamWriter sw = new StreamWriter(@"D:\111.csv"))
            {
                sw.WriteLine("CT,Error,Integral,PIDOutput");
                foreach ((double CT, double Error, double Integral, double PIDOutput) tuple in Log)
                {
                    sw.WriteLine($"{tuple.CT:0.00},{tuple.Error:0.00},{tuple.Integral:0.00},{tuple.PIDOutput:0.00}");
                }
            }
        }
    }
    private readonly double Ts;
    private readonly double Kp;
    private readonly double Ki;
    private readonly double Kd;
    private readonly double N;
    private double integral = 0;
    private double prevError = 0;
    private double prevDerivative = 0;
    private bool _log;
    private double _min;
    private double _max;
    private double lastDt;
    private bool IsComputed=false;
}
