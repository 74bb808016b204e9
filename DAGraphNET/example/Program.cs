using System;
using System.Windows.Forms;
using DAGraphNET;

namespace DAGraphNETExample
{
    /// <summary>
    /// Two signals along the run-out table, an x-y one (strip temperature) and an x-y-z one (water
    /// flow with the valve opening as z), their statistics, and the chart in a window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            DAGraphNET.DAGraphNET graph = new DAGraphNET.DAGraphNET();
            graph.Title = "Run-out table";
            graph.AddSignal("Temperature", "[m]", "[°C]");
            graph.AddSignal("Flow", "[m]", "[m3/h]", "[%]");
            for (int i = 0; i <= 100; i++)
            {
                float x = i;
                graph.Put("Temperature", x, 880 - 2.6f * x + 15 * (float)Math.Sin(x / 6));
                graph.Put("Flow", x, 400 + 250 * (float)Math.Sin(x / 20), 50 + x / 2);
            }
            foreach (string name in graph.GetSignalsName())
            {
                // SignalsInfo covers the last coordinate (y, or z of an x-y-z signal), in the unit
                // GetSignalUnits gives second
                int i = graph.FindIndex(name);
                string xUnit = null, unit = null;
                graph.GetSignalUnits(i, ref xUnit, ref unit);
                SignalStatistic s = graph.SignalsInfo(i);
                SignalStatistic sx = graph.SignalsXInfo(i);
                Console.WriteLine("{0}: mean {1:0.##} min {2:0.##} max {3:0.##} stddev {4:0.##} {5}; x {6} to {7} {8}",
                    name, s.average, s.minimum, s.maximum, s.stdDev, unit, sx.minimum, sx.maximum, xUnit);
            }

            Form form = new Form();
            form.Text = "DAGraphNET example";
            form.ClientSize = new System.Drawing.Size(900, 600);
            UserControl chart = graph.GetGraph();
            chart.Dock = DockStyle.Fill;
            form.Controls.Add(chart);
            Application.Run(form);
            graph.Dispose();
        }
    }
}
