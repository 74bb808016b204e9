/*
 * Shared contract for the PID controllers: compute, undo saturation, log.
 */
namespace Valrolor.Math.Control;

public interface Ipid
{
    List<(double CT,double Error,double Integral,double PIDOutput)>? Log { get; set; }
    double Compute(double desired,double real,double dt=0);
    void SaturationHappend();
    void SaveLog();
}
