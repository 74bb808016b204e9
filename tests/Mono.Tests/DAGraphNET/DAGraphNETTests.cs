/*
 * Exercises DAGraphNET and its WinForms parts: signal statistics and retrieval on a shared
 * two-signal fixture, the exception for unknown names, legend filtering in GetGraph, zoom mapping
 * and line clipping in Axes, and hiding series from the LegendControl. Private members
 * (DrawSeries, dataPaths, OnMouseDoubleClick) are reached by reflection, so renaming them breaks
 * these tests at run time, not at compile time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DAGraphNET.Tests
{
    // Needs a display for the controls: .ci/test runs the mono tests under Xvfb.
    public class DAGraphNETTests
    {
        /// <summary>
        /// T is an x-y signal with points (1,2) and (2,4); F is x-y-z, its first point put by name
        /// and its second, (3,30,200), by index 1.
        /// </summary>
        static DAGraphNET TwoSignals()
        {
            DAGraphNET g = new DAGraphNET();
            g.AddSignal("T", "[m]", "[C]");
            g.AddSignal("F", "[m]", "[m3/h]", "[%]");
            g.Put("T", new float[] { 1, 2 }, new float[] { 2, 4 });
            g.Put("F", 1, 10, 100);
            g.Put(1, 3, 30, 200);
            return g;
        }

        [Fact]
        public void Statistics_AfterPut()
        {
            using (DAGraphNET g = TwoSignals())
            {
                SignalStatistic s = g.SignalsInfo(0);
                // T's y values 2 and 4 give stdDev 1, the population form; the sample form would
                // give about 1.414.
                Assert.Equal(new[] { 3f, 2f, 4f, 1f }, new[] { s.average, s.minimum, s.maximum, s.stdDev });
                s = g.SignalsXInfo(0);
                // x values 1 and 2: average 1.5 and population stdDev 0.5.
                Assert.Equal(new[] { 1.5f, 1f, 2f, 0.5f }, new[] { s.average, s.minimum, s.maximum, s.stdDev });
                // x-y-z: SignalsInfo is z, SignalsYInfo y; an x-y signal has no y statistics there
                Assert.Equal(150f, g.SignalsInfo(1).average);
                // F's y values 10 and 30: average 20, stdDev 10.
                Assert.Equal(new[] { 20f, 10f }, new[] { g.SignalsYInfo(1).average, g.SignalsYInfo(1).stdDev });
                Assert.Equal(0f, g.SignalsYInfo(0).maximum);
            }
        }

        [Fact]
        public void Signals_RoundTrip_NamesAndSize()
        {
            using (DAGraphNET g = TwoSignals())
            {
                // A signal added with its name only gets [--] for every unit, as checked below.
                g.AddSignal("A long signal name beyond fifteen bytes");
                Assert.Equal(3, g.Size);
                Assert.Equal(new List<string> { "T", "F", "A long signal name beyond fifteen bytes" }, g.GetSignalsName());
                Assert.Equal(2, g.FindIndex("A long signal name beyond fifteen bytes"));

                float[] x = null, y = null, z = null;
                string xu = null, yu = null, zu = null;
                g.GetSignal("T", ref x, ref xu, ref y, ref yu);
                Assert.Equal(new[] { 1f, 2f, 2f, 4f }, new[] { x[0], x[1], y[0], y[1] });
                Assert.Equal(new[] { "[m]", "[C]" }, new[] { xu, yu });
                g.GetSignal(1, ref x, ref xu, ref y, ref yu, ref z, ref zu);
                Assert.Equal(new[] { 1f, 3f, 10f, 30f, 100f, 200f }, new[] { x[0], x[1], y[0], y[1], z[0], z[1] });
                Assert.Equal(new[] { "[m]", "[m3/h]", "[%]" }, new[] { xu, yu, zu });
                g.GetSignalUnits(2, ref xu, ref yu, ref zu);
                Assert.Equal(new[] { "[--]", "[--]", "[--]" }, new[] { xu, yu, zu });

                System.Data.DataTable t = g.GetSignal("F");
                // Row 1 is F's second point, x, y and z as floats.
                Assert.Equal(new object[] { 3f, 30f, 200f }, t.Rows[1].ItemArray);
                Assert.Equal("[%]", t.Columns["Z"].Caption);

                g.Title = "Run-out";
                Assert.Equal("Run-out", g.Title);
            }
        }

        [Fact]
        public void FindIndex_UnknownName_Throws()
        {
            using (DAGraphNET g = TwoSignals())
            {
                DAGraphNETException e = Assert.Throws<DAGraphNETException>(() => g.Put("nope", 1, 2));
                Assert.StartsWith("DAGraphNET - ", e.Message);
            }
        }

        /// <summary>
        /// A legend holds one list control whose children are the rows; each row's first child
        /// shows the series name.
        /// </summary>
        static Control.ControlCollection Rows(LegendControl legend)
        {
            return legend.Controls[0].Controls;
        }

        [Fact]
        public void GetGraph_FiltersSeriesByName()
        {
            using (DAGraphNET g = TwoSignals())
            {
                g.Title = "Chart";
                Plotter all = (Plotter)g.GetGraph();
                Assert.Equal(new[] { "T", "F" }, new[] { Rows(all.Legend)[0].Controls[0].Text, Rows(all.Legend)[1].Controls[0].Text });
                Assert.Equal("Chart", all.Title);
                // A name given twice yields one row, and an empty array gives none rather than all
                // series.
                Plotter one = (Plotter)g.GetGraph(new[] { "F", "F" });
                Assert.Equal("F", Assert.Single(Rows(one.Legend).Cast<Control>()).Controls[0].Text);
                Assert.Empty(Rows(((Plotter)g.GetGraph(new string[0])).Legend));
            }
        }

        /// <summary>
        /// Builds one series named s from x,y pairs; an odd count of values throws
        /// IndexOutOfRangeException.
        /// </summary>
        static List<GraphData> Series(params float[] xy)
        {
            GraphData d = new GraphData("s");
            for (int i = 0; i < xy.Length; i += 2)
            {
                d.AddValue(new PointF(xy[i], xy[i + 1]));
            }
            d.Refresh();
            return new List<GraphData> { d };
        }

        [Fact]
        public void Axes_ZoomAndClearZoom()
        {
            Axes a = new Axes(Series(0, 0, 10, 100));
            a.Size = new Size(460, 360);   // plot area 400 x 300
            // ClearZoom fits the view to the data, x 0..10 and y 0..100, with y growing upward:
            // panel (0,300) is the bottom-left corner.
            a.ClearZoom();
            Assert.Equal(new PointF(0, 0), a.ToData(new Point(0, 300)));
            Assert.Equal(new Point(400, 0), a.ToPanel(new PointF(10, 100)));
            // The panel rectangle x 100..300, y 75..225 maps to x 100/400*10 = 2.5 .. 7.5 and y
            // 100-225/300*100 = 25 .. 75, the values asserted next.
            a.Zoom(new Rectangle(100, 75, 200, 150));
            Assert.Equal(new PointF(2.5f, 25), a.ToData(new Point(0, 300)));
            Assert.Equal(new PointF(7.5f, 75), a.ToData(new Point(400, 0)));
            a.ClearZoom();
            Assert.Equal(new PointF(10, 100), a.ToData(new Point(400, 0)));
        }

        // Points of the line path DrawSeries builds for (0,0)-(10,100) zoomed to its middle, where
        // the segment crosses the view with both ends outside.
        static int ZoomedDiagonalLinePoints(float lineWidth)
        {
            List<GraphData> data = Series(0, 0, 10, 100);
            data[0].LineWidth = lineWidth;
            Axes a = new Axes(data);
            a.Size = new Size(460, 360);
            a.ClearZoom();
            a.Zoom(new Rectangle(100, 75, 200, 150));
            using (Bitmap b = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(b))
            {
                // Calls the private DrawSeries as a paint of the first child control on a 400 x
                // 300 bitmap; its result is read from the private dataPaths list.
                typeof(Axes).GetMethod("DrawSeries", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(a, new object[] { a.Controls[0], new PaintEventArgs(g, new Rectangle(0, 0, 400, 300)) });
            }
            return ((List<GraphicsPath>)typeof(Axes).GetField("dataPaths", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a))[0].PointCount;
        }

        [Fact]
        public void Axes_SegmentWithBothEndsOutOfView()
        {
            // In the zoomed view 2.5..7.5 by 25..75 the segment from (0,0) to (10,100) enters and
            // leaves at opposite corners, so the path keeps two points though neither data point
            // is visible.
            Assert.Equal(2, ZoomedDiagonalLinePoints(1));
            // markers only: no line
            Assert.Equal(0, ZoomedDiagonalLinePoints(0));
        }

        static void DoubleClick(Control c, MouseButtons b)
        {
            // Calls the protected OnMouseDoubleClick directly, with a click count of 2 at (1,1),
            // so no real mouse input is needed.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(b, 2, 1, 1, 0) });
        }

        [Fact]
        public void Legend_HidesAndShowsSeries()
        {
            List<GraphData> data = Series(0, 0, 1, 1);
            data.Add(Series(0, 1)[0]);
            LegendControl legend = new LegendControl(data, new List<Pen> { Pens.Red });
            int changes = 0;
            legend.onVisualizationChange = delegate { changes++; };

            // Hiding row 1 changes only series 1 and greys its label.
            DoubleClick(Rows(legend)[1], MouseButtons.Left);
            Assert.Equal(new[] { true, false }, new[] { data[0].Visible, data[1].Visible });
            Assert.Equal(Color.Gray, Rows(legend)[1].Controls[0].BackColor);
            // Double-clicking the row's label toggles it back, and each toggle notifies once,
            // hence 2.
            DoubleClick(Rows(legend)[1].Controls[0], MouseButtons.Left);
            Assert.True(data[1].Visible);
            Assert.Equal(2, changes);

            // a right double-click on the list inverts every row, with one notification
            DoubleClick(legend.Controls[0], MouseButtons.Right);
            // Both were visible, so inverting hides both.
            Assert.Equal(new[] { false, false }, new[] { data[0].Visible, data[1].Visible });
            Assert.Equal(3, changes);
        }
    }
}
