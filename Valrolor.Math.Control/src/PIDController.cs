/*
 * Plain PID controller with a fixed sample time dt. Each Compute adds error·dt to the integral,
 * uses the change in error over dt as the derivative, and sums the three weighted terms.
 * SaturationHappend removes the latest integral step, and logging records each step for SaveLog.
 */
namespace Valrolor.Math.Control;

public class PIDController : Ipid
{
    public PIDController(double dt, double Kp, double Ki, double Kd, bool log=false)
    {
        this.dt = dt;
        this.Kp = Kp;
        this.Ki = Ki;
        this.Kd = Kd;
        _log = log;
        if (_log)
        {
            Log =new List<(double, double, double, double)>();
        }
    }
    public List<(double CT, double Error, double Integral, double PIDOutput)>? Log { get; set; }
    private double integral = 0;
    private double lastError = 0;
    private readonly double dt;
    private readonly double Kp;
    private readonly double Ki;
    private readonly double Kd;
    private bool _log;
    public double Compute(double desired, double real,double _dt=0)
    {
        double error = desired - real;
        
        // Compute integral
        integral += error * dt;

        // Compute derivative
        double derivative = (error - lastError) / dt;
        
        
        lastError = error;

        // Compute PID output
        double output = Kp * error + Ki * integral + Kd * derivative;

        if (_log)
        {
            // The measurement is stored in the CT slot.
            Log.Add((real,error,integral,output));
        }
        return output;
    }

    public void SaturationHappend()
    {
        // There is no guard, so each call subtracts another lastError·dt.
        integral -= lastError * dt;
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
}
