/*
 * Shared types for the graph library: marker shapes, a holder for a signal's summary values, and
 * an exception whose message always begins with "DAGraphNET - ".
 */
using System;
using System.Windows.Forms;

namespace DAGraphNET
{
    public enum MarkerType
    {
        Plus,
        Circle,
        UpperTriangle,
        LowerTriangle,
        Square,
        Star,
        None
    }
    
    public class SignalStatistic
    {
        public float average;
        public float maximum;
        public float minimum;
        public float stdDev;
    }
    
    public class DAGraphNETException:Exception
    {
        public DAGraphNETException(string m,Exception e):base("DAGraphNET - "+m,e)
        { }
        public DAGraphNETException(string m) : base("DAGraphNET - " + m)
        { }
    }

}
