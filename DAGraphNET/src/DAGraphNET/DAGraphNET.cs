using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace DAGraphNET
{
    public partial class DAGraphNET : IDisposable
    {
        unsafe DAGraph* localGraph;
        bool thStart;
        WindowGraph window;

        /// <summary>
        /// An empty module: no signals, empty title. Its native record lies below 2 GiB (Module1.LowAlloc).
        /// </summary>
        public unsafe DAGraphNET()
        {
            localGraph = (DAGraph*)Module1.LowAlloc(sizeof(DAGraph));
            Module1.InitGraph(localGraph);
        }

        /// <summary>
        /// The chart title GetGraph gives its plotter.
        /// </summary>
        public unsafe string Title
        {
            get { return Module1.StrGet(Module1.TitleOf(localGraph)); }
            set { Module1.StrSet(Module1.TitleOf(localGraph), value); }
        }

        /// <summary>
        /// The index of a signal; an unknown name raises DAGraphNETException.
        /// </summary>
        public unsafe int FindIndex(string signalName)
        {
            std.r name;
            Module1.StrSet(&name, signalName);
            int index = Module1.FindIndex(localGraph, &name);
            Module1.StrFree(&name);
            if (index < 0)
            {
                throw new DAGraphNETException("unknown signal " + signalName);
            }
            return index;
        }

        /// <summary>
        /// The signals' names, in index order.
        /// </summary>
        public unsafe List<string> GetSignalsName()
        {
            List<string> names = new List<string>();
            std.bn* v = Module1.SignalNames(localGraph);
            for (uint i = 0; i < Module1.Size(v); i++)
            {
                names.Add(Module1.StrGet(Module1.At(v, i)));
            }
            return names;
        }

        /// <summary>
        /// Add a new signal to the module
        /// </summary>
        /// <param name="signalName">The name of the new signal</param>
        /// <param name="xUnit">The x unit of the new signal</param>
        /// <param name="yUnit">The y unit of the new signal</param>
        /// <param name="zUnit">The z unit of the new signal</param>
        public unsafe void AddSignal(string signalName, string xUnit, string yUnit, string zUnit)
        {
            Module1.AddSignal(localGraph, signalName, xUnit, yUnit, zUnit);
        }

        public unsafe void Put(int index, float x, float y)
        {
            Module1.Put(localGraph, index, x, y);
        }

        public unsafe void Put(int index, float x, float y, float z)
        {
            Module1.Put(localGraph, index, x, y, z);
        }

        public unsafe void Put(int index, float[] x, float[] y)
        {
            for (int i = 0; i < x.Length; i++)
            {
                Module1.Put(localGraph, index, x[i], y[i]);
            }
        }

        public unsafe void Put(int index, float[] x, float[] y, float[] z)
        {
            for (int i = 0; i < x.Length; i++)
            {
                Module1.Put(localGraph, index, x[i], y[i], z[i]);
            }
        }

        /// <summary>
        /// The signal as a table: columns X, Y (and Z for an x-y-z signal) with the units as captions,
        /// one row per point.
        /// </summary>
        public unsafe DataTable GetSignal(int index)
        {
            float[] x = null, y = null, z = null;
            string xUnit = null, yUnit = null, zUnit = null;
            if (Module1.HasZ(localGraph, index))
            {
                GetSignal(index, ref x, ref xUnit, ref y, ref yUnit, ref z, ref zUnit);
            }
            else
            {
                GetSignal(index, ref x, ref xUnit, ref y, ref yUnit);
            }
            DataTable dt = new DataTable(GetSignalsName()[index]);
            dt.Columns.Add("X", typeof(float)).Caption = xUnit;
            dt.Columns.Add("Y", typeof(float)).Caption = yUnit;
            if (z != null)
            {
                dt.Columns.Add("Z", typeof(float)).Caption = zUnit;
            }
            for (int i = 0; i < x.Length; i++)
            {
                dt.Rows.Add(z == null ? new object[] { x[i], y[i] } : new object[] { x[i], y[i], z[i] });
            }
            return dt;
        }

        public void GetSignal(int index, ref float[] xSignal, ref string xUnit, ref float[] ySignal, ref string yUnit)
        {
            GetSignal(index, ref xSignal, ref ySignal);
            GetSignalUnits(index, ref xUnit, ref yUnit);
        }

        public unsafe void GetSignal(int index, ref float[] xSignal, ref float[] ySignal, ref float[] zSignal)
        {
            std.br x, y, z;
            Module1.GetSignal(localGraph, index, &x, &y, &z);
            xSignal = Module1.ToArray(&x);
            ySignal = Module1.ToArray(&y);
            zSignal = Module1.ToArray(&z);
        }

        public unsafe void GetSignal(int index, ref float[] xSignal, ref float[] ySignal)
        {
            std.br x, y;
            Module1.GetSignal(localGraph, index, &x, &y);
            xSignal = Module1.ToArray(&x);
            ySignal = Module1.ToArray(&y);
        }

        public unsafe void GetSignalUnits(int index, ref string xUnit, ref string yUnit, ref string zUnit)
        {
            std.r x, y, z;
            Module1.GetSignalUnits(localGraph, index, &x, &y, &z);
            xUnit = Module1.StrTake(&x);
            yUnit = Module1.StrTake(&y);
            zUnit = Module1.StrTake(&z);
        }

        /// <summary>
        /// The x unit and the unit of the signal's last coordinate.
        /// </summary>
        public unsafe void GetSignalUnits(int index, ref string xUnit, ref string yUnit)
        {
            std.r x, y;
            Module1.GetSignalUnits(localGraph, index, &x, &y);
            xUnit = Module1.StrTake(&x);
            yUnit = Module1.StrTake(&y);
        }

        /// <summary>
        /// Shows the chart of the named signals (all for null) in the viewer window, opened on a
        /// thread of its own by the first call; later calls redraw it.
        /// </summary>
        public void DoGraph(string[] validName)
        {
            if (!thStart)
            {
                thStart = true;
                ManualResetEvent shown = new ManualResetEvent(false);
                Thread th = new Thread(delegate ()
                {
                    window = new WindowGraph();
                    window.Shown += delegate { shown.Set(); };
                    Application.Run(window);
                    thStart = false;
                });
                th.IsBackground = true;
                th.Start();
                shown.WaitOne();
            }
            window.Invoke((MethodInvoker)delegate
            {
                Control graph = GetGraph(validName);
                graph.Dock = DockStyle.Fill;
                window.Controls.Clear();
                window.Controls.Add(graph);
            });
        }

        unsafe void ReleaseGraph()
        {
            if (localGraph != null)
            {
                Module1.FreeGraph(localGraph);
                localGraph = null;
            }
        }

        public unsafe int Size
        {
            get
            {
                // Signal count as reported by the native graph. Indexes from 0 to Size - 1 are the
                // ones GetGraph walks.
                return Module1.SignalCount(localGraph);
            }
        }

        /// <summary>
        /// Retrieve the signal's statistic information
        /// </summary>
        /// <param name="index">The index of the signal</param>
        /// <returns>SignalStatistic object that contains the information requested</returns>
        public unsafe SignalStatistic SignalsInfo(int index)
        {
            // Each of the four statistics is a separate native call with the same index. No range
            // check is made here, so the index must already name an existing signal.
            SignalStatistic Retour = null;
            Retour = new SignalStatistic();
            Retour.average = Module1.Mean(localGraph, index);
            Retour.maximum = Module1.Maximum(localGraph, index);
            Retour.minimum = Module1.Minimum(localGraph, index);
            Retour.stdDev = Module1.StdDev(localGraph, index);
            return Retour;
        }

        /// <summary>
        /// Retrieve the signal's statistic information concerning the X serie
        /// </summary>
        /// <param name="index">The index of the signal</param>
        /// <returns>SignalStatistic object that contains the information requested</returns>
        public unsafe SignalStatistic SignalsXInfo(int index)
        {
            // Same four statistics as SignalsInfo, taken from the x series only.
            SignalStatistic Retour = null;
            Retour = new SignalStatistic();
            Retour.average = Module1.XMean(localGraph, index);
            Retour.maximum = Module1.XMaximum(localGraph, index);
            Retour.minimum = Module1.XMinimum(localGraph, index);
            Retour.stdDev = Module1.XStdDev(localGraph, index);
            return Retour;
        }

        /// <summary>
        /// Retrieve the signal's statistic information concerning the Y serie
        /// </summary>
        /// <param name="index">The index of the signal</param>
        /// <returns>SignalStatistic object that contains the information requested</returns>
        public unsafe SignalStatistic SignalsYInfo(int index)
        {
            // Same four statistics as SignalsInfo, taken from the y series only.
            SignalStatistic Retour = null;
            Retour = new SignalStatistic();
            Retour.average = Module1.YMean(localGraph, index);
            Retour.maximum = Module1.YMaximum(localGraph, index);
            Retour.minimum = Module1.YMinimum(localGraph, index);
            Retour.stdDev = Module1.YStdDev(localGraph, index);
            return Retour;
        }

        /// <summary>
        /// Add a new signal to the module
        /// </summary>
        /// <param name="signalName">The name of the new signal</param>
        /// <param name="xUnit">The x unit of the new signal</param>
        /// <param name="yUnit">The y unit of the new signal</param>
        public void AddSignal(string signalName, string xUnit, string yUnit)
        {
            // "[--]" is the placeholder unit. It fills the third argument, and the caller's yUnit
            // goes into the fourth.
            AddSignal(signalName, xUnit, "[--]", yUnit);
        }

        /// <summary>
        /// Add a new signal to the module
        /// </summary>
        /// <param name="signalName">The name of the new signal</param>
        public void AddSignal(string signalName)
        {
            // Every unit slot gets the "[--]" placeholder.
            AddSignal(signalName, "[--]", "[--]", "[--]");
        }

        /// <summary>
        /// Datas allow to fill an empty Graph without being tie up to number of value recorded.
        /// Existing serie of the Graph will be completed.
        /// </summary>
        /// <param name="signalName">The signal to fill</param>
        /// <param name="x">Data to record</param>
        /// <param name="y">Data to record</param>
        /// <param name="z">Data to record</param>
        public void Put(string signalName, float[] x, float[] y, float[] z)
        {
            // The name is resolved to an index once, and the arrays are handed to the index
            // overload unchanged.
            Put(FindIndex(signalName), x, y, z);
        }

        /// <summary>
        /// Datas allow to fill an empty Graph without being tie up to number of value recorded.
        /// Existing series of the Graph will be complete
        /// </summary>
        /// <param name="signalName">The signal to fill</param>
        /// <param name="x">Constant to append to the existing x serie</param>
        /// <param name="y">Constant to append to the existing y serie</param>
        /// <param name="z">Constant to append to the existing z serie</param>
        public void Put(string signalName, float x, float y, float z)
        {
            // The name is resolved once per point, so adding many single points by name repeats
            // the lookup each time.
            Put(FindIndex(signalName), x, y, z);
        }

        /// <summary>
        /// Datas allow to fill an empty Graph without being tie up to number of value recorded.
        /// Existing serie of the Graph will be completed.
        /// </summary>
        /// <param name="signalName">The signal to fill</param>
        /// <param name="x">Data to record</param>
        /// <param name="y">Data to record</param>
        public void Put(string signalName, float[] x, float[] y)
        {
            Put(FindIndex(signalName), x, y);
        }

        /// <summary>
        /// Datas allow to fill an empty Graph without being tie up to number of value recorded.
        /// Existing series of the Graph will be complete
        /// </summary>
        /// <param name="signalName">The signal to fill</param>
        /// <param name="x">Constant to append to the existing x serie</param>
        /// <param name="y">Constant to append to the existing y serie</param>
        public void Put(string signalName, float x, float y)
        {
            // The name is resolved once per point, so adding many single points by name repeats
            // the lookup each time.
            Put(FindIndex(signalName), x, y);
        }

        /// <summary>
        /// Retrieve the series corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <returns>DataTable that contains the series of the signal</returns>
        public DataTable GetSignal(string signalName)
        {
            return GetSignal(FindIndex(signalName));
        }

        /// <summary>
        /// Retrieve the x series and y serie and their units corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xSignal">Empty x serie to be filled</param>
        /// <param name="xUnit">Empty x unit to be filled</param>
        /// <param name="ySignal">Empty y serie to be filled</param>
        /// <param name="yUnit">Empty y unit to be filled</param>
        /// <param name="zSignal">Empty z serie to be filled</param>
        /// <param name="zUnit">Empty z unit to be filled</param>
        public void GetSignal(string signalName, ref float[] xSignal, ref string xUnit, ref float[] ySignal, ref string yUnit, ref float[] zSignal, ref string zUnit)
        {
            GetSignal(FindIndex(signalName), ref xSignal, ref xUnit, ref ySignal, ref yUnit, ref zSignal, ref zUnit);
        }

        /// <summary>
        /// Retrieve the x series and y serie and their units corresponding to current signal 
        /// </summary>
        /// <param name="index">The index of the current signal</param>
        /// <param name="xSignal">Empty x serie to be filled</param>
        /// <param name="xUnit">Empty x unit to be filled</param>
        /// <param name="ySignal">Empty y serie to be filled</param>
        /// <param name="yUnit">Empty y unit to be filled</param>
        /// <param name="zSignal">Empty z serie to be filled</param>
        /// <param name="zUnit">Empty z unit to be filled</param>
        public void GetSignal(int index, ref float[] xSignal, ref string xUnit, ref float[] ySignal, ref string yUnit, ref float[] zSignal, ref string zUnit)
        {
            // Series and units are read in two separate calls that use the same index. Both ref
            // groups are overwritten.
            GetSignal(index, ref xSignal, ref ySignal, ref zSignal);
            GetSignalUnits(index, ref xUnit, ref yUnit, ref zUnit);
        }

        /// <summary>
        /// Retrieve the x series and y serie corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xSignal">Empty x serie to be filled</param>
        /// <param name="ySignal">Empty y serie to be filled</param>
        /// <param name="zSignal">Empty z serie to be filled</param>
        public void GetSignal(string signalName, ref float[] xSignal, ref float[] ySignal, ref float[] zSignal)
        {
            // The name lookup happens here. The unit-free overload is used, so the caller's unit
            // strings are left untouched.
            GetSignal(FindIndex(signalName), ref xSignal, ref ySignal, ref zSignal);
        }

        /// <summary>
        /// Retrieve the x series and y serie and their units corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xSignal">Empty x serie to be filled</param>
        /// <param name="xUnit">Empty x unit to be filled</param>
        /// <param name="ySignal">Empty y serie to be filled</param>
        /// <param name="yUnit">Empty y unit to be filled</param>
        public void GetSignal(string signalName, ref float[] xSignal, ref string xUnit, ref float[] ySignal, ref string yUnit)
        {
            GetSignal(FindIndex(signalName), ref xSignal, ref xUnit, ref ySignal, ref yUnit);
        }

        /// <summary>
        /// Retrieve the x series and y serie corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xSignal">Empty x serie to be filled</param>
        /// <param name="ySignal">Empty y serie to be filled</param>
        public void GetSignal(string signalName, ref float[] xSignal, ref float[] ySignal)
        {
            GetSignal(FindIndex(signalName), ref xSignal, ref ySignal);
        }

        /// <summary>
        /// Retrieve the x unit and y unit and z corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xUnit">Empty x unit to be filled</param>
        /// <param name="yUnit">Empty y unit to be filled</param>
        /// <param name="zUnit">Empty z unit to be filled</param>
        public void GetSignalUnits(string signalName, ref string xUnit, ref string yUnit, ref string zUnit)
        {
            // Only units are read. No series data is copied out.
            GetSignalUnits(FindIndex(signalName), ref xUnit, ref yUnit, ref zUnit);
        }

        /// <summary>
        /// Retrieve the x unit and y unit corresponding to current signal 
        /// </summary>
        /// <param name="signalName">The name of the current signal</param>
        /// <param name="xUnit">Empty x unit to be filled</param>
        /// <param name="yUnit">Empty y unit to be filled</param>
        public void GetSignalUnits(string signalName, ref string xUnit, ref string yUnit)
        {
            GetSignalUnits(FindIndex(signalName), ref xUnit, ref yUnit);
        }

        /// <summary>
        /// Retrieve the series engraved in the graph. It skips series which do not    
        /// correspond to the names provided. If no name are provided, all the        
        /// series are returned
        /// </summary>
        /// <param name="validName">
        /// NameCollection the names of the series to return in the graph
        /// new String(){"myname1", "myname2"}
        /// </param>
        /// <returns>Graph/Axis/Serie object contained in the Object referring to the instance</returns>
        public unsafe UserControl GetGraph(string[] validName)
        {
            // Builds one chart from the stored signals. A null validName keeps every signal. An
            // empty array matches no name, so every signal is skipped and the returned control
            // holds no series.
            Plotter RetObject = null;
            int i = default(int);
            int n = default(int);
            List<string> sigsName = new List<string>();
            RetObject = new Plotter();
            // sigsName[i] is read with the same index as the native signal, so this list has to
            // hold at least Size names, in the same order as the signal indexes.
            sigsName = GetSignalsName();
            // n counts only the series actually added to the plotter. Filtered-out signals leave
            // no gap, so with five signals and two matching names the plotter gets series 0 and 1.
            n = 0;
            // Size is read from the native graph on every pass, so each iteration makes one more
            // native call.
            for (i = 0; i < Size; i++)
            {
                if (validName != null)
                {
                    bool isValid = false;
                    foreach (string VN in validName)
                    {
                        // The match is an exact, case-sensitive string comparison. Duplicate names
                        // in validName have no extra effect.
                        isValid = isValid || VN == sigsName[i];
                    }
                    if (!isValid)
                        continue;
                }
                /*
                * Determine if the current serie is a x, y, or a x-y serie and retrive its    
                * name and units
                */
                float[] X = null;
                // The outputs are reset to null for each signal, so a ref argument never carries
                // arrays or units left over from the previous signal.
                string xUnit = null;
                float[] Y = null;
                string yUnit = null;
                float[] Z = null;
                string zUnit = null;
                // When this check on index i is true, the signal is fetched and plotted with its z
                // series and z unit. Otherwise only x and y are fetched and plotted.
                if (Module1.HasZ(localGraph, i)) // X-Y serie
                {
                    GetSignal(i, ref X, ref xUnit, ref Y, ref yUnit, ref Z, ref zUnit);
                    // The plotter slot is n, not i, and the name always comes from sigsName[i].
                    RetObject.AddSeries(n, X, Y, Z, sigsName[i], xUnit, yUnit, zUnit);
                }
                else // X or Y serie
                {
                    GetSignal(i, ref X, ref xUnit, ref Y, ref yUnit);
                    RetObject.AddSeries(n, X, Y, sigsName[i], xUnit, yUnit);
                }
                n++;
                RetObject.Title = Title;
            }
            return RetObject;
        }

        /// <summary>
        /// Retrieve the series engraved in the graph. It skips series which do not
        /// correspond to the names provided. If no name are provided, all the 
        /// series are returned
        /// </summary>
        /// <returns>Graph/Axis/Serie object contained in the Object referring to the instance</returns>
        public UserControl GetGraph()
        {
            // null means no filtering, so every signal becomes a series.
            return GetGraph(null);
        }

        /// <summary>
        /// Request graph refreshment This method refreshes all the instances of 
        /// DAGraph. The method can be polled after a multitude of dims according 
        /// to the application resources. A refreshment performed at each dim can 
        /// lead to high CPU and resources consumption
        /// </summary>
        public void DoGraph()
        {
            // null is passed through to the overload that takes a parameter, which per its summary
            // refreshes every instance.
            DoGraph(null);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native cleanup runs only on explicit disposal. A call with disposing set to false
            // does nothing.
            if (disposing)
            {
                ReleaseGraph();
            }
        }

        public new unsafe void Dispose()
        {
            Dispose(true);
            // Suppressing finalization makes sure no later pass runs disposal a second time after
            // ReleaseGraph has already been called.
            GC.SuppressFinalize(this);
        }
    }
}
