/*
 * Lays out a plotting control from nested split panes: a title strip on top, the Axes drawing area
 * at lower left, and the legend above a coordinate label at lower right. One series list is
 * created here and handed to both Axes and LegendControl, so a series added by AddSeries or
 * through the legend is seen by both. For this reason AddSeries reloads the legend and redraws the
 * axes after changing the list. The legend's change callback also triggers a redraw, and mouse
 * moves over the drawing area look up the nearest visible point to fill the coordinate label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace DAGraphNET
{
    partial class Plotter : UserControl
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Drawing area; it also supplies the pen list the legend colours its rows with.
        /// </summary>
        private Axes assi;
        
        private List<GraphData> data;
        private LegendControl legend;
        private Label pointViewerLabel;
        private SplitContainer titleSplit;
        private SplitContainer graphSplit;
        private SplitContainer legendSplit; 
        private Label titleLabel;
        /// <summary>
        /// Title pane heights in pixels: 0 hides the title and 70 shows it.
        /// </summary>
        private int minTitleSize;
        private int maxTitleSize;

        public Plotter()
        {
            bool ok = false;
            try
            {
                // Order matters: the list must exist before Axes and the legend take it, and Axes
                // must come before the legend because the legend takes its pens. maxTitleSize must
                // be set before InitializeComponent, which sizes the panes from it.
                this.data = new List<GraphData>();
                this.assi = new Axes(data);
                this.legend = new LegendControl(data, assi.SeriesPens);
                this.minTitleSize = 0;
                this.maxTitleSize = 70;
                assi.Font = this.Font;
                InitializeComponent();
                assi.ClearZoom();
                ok = true;
            }
            finally
            {
                if (!ok)
                {
                    base.Dispose(true);
                }
            }
        } 
        
        public string Title
        {
            set
            {
                titleLabel.Text = "";//limpiar titleLabel.Text para que no cambie tamaño.
                // Null and empty both collapse the title pane to 0 pixels, so the getter then
                // returns an empty string, not null.
                if (value == null)
                {
                    this.titleSplit.SplitterDistance = minTitleSize;
                }
                else if (value == "")
                {
                    titleSplit.SplitterDistance = minTitleSize;
                }
                else
                {
                    titleLabel.Text = value;
                    titleSplit.SplitterDistance = maxTitleSize;
                }
                titleSplit.Panel1.Refresh();
            }
            get
            {
                return titleLabel.Text;
            }
        }

        /// <summary>
        /// These overloads fill a missing z with 0 and a missing name and units with null.
        /// </summary>
        public void AddSeries(int idx, float[] x, float[] y, float[] z, string name)
        {
            AddSeries(idx, x, y, z, name, null, null, null);
        }
        public void AddSeries(int idx, float[] x, float[] y, string name)
        {
            AddSeries(idx, x, y, name, null, null);
        }
        public void AddSeries(int idx, float[] x, float[] y, float[] z)
        {
            AddSeries(idx, x, y, z, null, null, null, null);
        }
        public void AddSeries(int idx, float[] x, float[] y)
        {
            AddSeries(idx, x, y, null, null, null);
        }
        /// <summary>
        /// Puts a series in slot idx (replacing the one there, appended past the end), then reloads the
        /// legend and refits the axes. A null x numbers the points 0, 1, 2...
        /// </summary>
        public void AddSeries(int idx, float[] x, float[] y, float[] z, string name, string xUnit, string yUnit, string zUnit)
        {
            GraphData gd = new GraphData(name);
            gd.XUnit = xUnit;
            gd.YUnit = yUnit;
            gd.ZUnit = zUnit;
            // The point count is y.Length, and a non-null x or z must have at least as many
            // entries. With x null and y = {5, 7}, the points are (0, 5, 0) and (1, 7, 0).
            for (int i = 0; i < y.Length; i++)
            {
                gd.AddValue(new PointF3D(x == null ? i : x[i], y[i], z == null ? 0 : z[i]));
            }
            gd.Refresh();
            // idx must not be negative. Any idx at or past Count appends at the end rather than at
            // idx: with 2 series and idx = 5, the new series lands at index 2.
            if (idx < data.Count)
            {
                data[idx] = gd;
            }
            else
            {
                data.Add(gd);
            }
            // Load rebuilds every legend row, so a replaced series' name and row are refreshed.
            legend.Load();
            assi.Redraw();
        }
        public void AddSeries(int idx, float[] x, float[] y, string name, string xUnit, string yUnit)
        {
            AddSeries(idx, x, y, null, name, xUnit, yUnit, null);
        }
        /// <summary>
        /// Returns the closest point over all visible series by asking each series for its own
        /// nearest point and comparing straight-line distances in the mouse's coordinates. When num
        /// is not null it receives that series' index in data; hidden series are skipped but still
        /// counted, so the index stays valid. On a tie the earlier series wins. With no visible
        /// series the mouse position is returned and *num is left alone.
        /// </summary>
        public unsafe PointF NearPoint(PointF mouse, int* num)
        {
            int counter = 0;
            GraphData selected = null;
            float dist = 0;
            PointF near = new PointF(mouse.X, mouse.Y);
            float min = float.MaxValue;

            PointF3D p;
            foreach (GraphData item in data)
            {
                selected = item;
                if (selected.Visible)
                {
                    p = selected.NearPoint(mouse);
                    dist = (float)Math.Sqrt(Math.Pow((p.X - mouse.X), 2) + Math.Pow((p.Y - mouse.Y), 2));
                    if (dist < min)
                    {
                        min = dist;
                        near = new PointF(p.X, p.Y);
                        if (num != null)
                        {
                            *num = counter;
                        }
                    }
                }
                counter++;
            }
            return near;
        }
        /// <summary>
        /// Conversions between data and panel coordinates, both delegated to the axes.
        /// </summary>
        public Point ToPanel(PointF p)
        {
            return assi.ToPanel(p);
        }
        public PointF ToData(Point p)
        {
            return assi.ToData(p);
        }
        public LegendControl Legend
        {
            get { return this.legend; }
        }
        private void refreshByLegend()//Отображать или нет, которые были выбраны от LegendControl
        {
            assi.Redraw();
        }
        /// <summary>
        /// Shows the point nearest to the cursor, with its series' units, in the coordinate label.
        /// </summary>
        private unsafe void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // -1 marks that no series was found, which leaves the label as it was.
            int num = -1;
            PointF near = NearPoint(ToData(e.Location), &num);
            if (num >= 0)
            {
                pointViewerLabel.Text = "X " + near.X + " " + data[num].XUnit + "\nY " + near.Y + " " + data[num].YUnit;
            }
        }
        /// <summary>
        /// Keeps the coordinate label, title and axes on the control's font, so the title is drawn
        /// in the same font as the rest.
        /// </summary>
        private void OnFontChanged(object sender, EventArgs e)
        {
            pointViewerLabel.Font = this.Font;
            titleLabel.Font = this.Font;
            assi.Font = this.Font;
        }
        /// <summary>
        /// The layout assumes a 1000 x 1000 design size: the title pane is 70 pixels high, the plot
        /// 850 pixels wide, and the legend gets 900 - 70 = 830 pixels above the coordinate label.
        /// Axes and the legend must already exist, which the constructor ensures.
        /// </summary>
        private void InitializeComponent()
        {
            //Labels
            this.pointViewerLabel = new Label();
            this.titleSplit = new SplitContainer();
            this.graphSplit = new SplitContainer();
            this.legendSplit = new SplitContainer();
            this.titleLabel = new Label();
            assi.SuspendLayout();
            titleSplit.SuspendLayout();
            graphSplit.SuspendLayout();
            legendSplit.SuspendLayout();
            this.SuspendLayout();
            // Plotter1
            this.Size = new Size(1000, 1000);
            //Partition
            titleSplit.Size = new Size(1000, 1000);
            titleSplit.Dock = DockStyle.Fill;
            titleSplit.Orientation = Orientation.Horizontal;
            titleSplit.SplitterDistance = maxTitleSize;
            titleSplit.Panel1MinSize = 0;
            graphSplit.Size = new Size(1000, 1000 - maxTitleSize);
            graphSplit.Dock = DockStyle.Fill;
            graphSplit.Orientation = Orientation.Vertical;
            graphSplit.SplitterDistance = 850;
            graphSplit.Panel1MinSize = 0;
            legendSplit.Size = new Size(200, 1000 - maxTitleSize);
            legendSplit.Dock = DockStyle.Fill;
            legendSplit.Orientation = Orientation.Horizontal;
            legendSplit.SplitterDistance = 900 - maxTitleSize;
            legendSplit.Panel2MinSize = 0;
            titleSplit.Panel2.Controls.Add(graphSplit);
            graphSplit.Panel2.Controls.Add(legendSplit);

            // Panel en el que se hace todo el dibujo, incluso los ejes.
            this.assi.Cursor = Cursors.Cross;
            this.assi.BorderStyle = BorderStyle.Fixed3D;
            this.assi.BackColor = Color.White;
            this.assi.Dock = DockStyle.Fill;
            this.assi.Location = new Point(0, 0);
            this.assi.Name = "Axes";
            this.assi.Size = new Size(100, 100);
            this.assi.TabIndex = 0;
            this.assi.MainAreaMouseMove += new MouseEventHandler(this.panel1_MouseMove);
            this.assi.Font = this.Font;

            // Label donde se mostrará la coordenada al mover el cursor del mouse en el Panel
            this.pointViewerLabel.BackColor = Color.Orange;
            this.pointViewerLabel.BorderStyle = BorderStyle.Fixed3D;
            this.pointViewerLabel.Dock = DockStyle.Fill;
            this.pointViewerLabel.Location = new Point(0, 0);
            this.pointViewerLabel.Font = this.Font;
            this.pointViewerLabel.Name = "pointViewerLabel";
            this.pointViewerLabel.Size = new Size(100, 100);
            this.pointViewerLabel.TabIndex = 0;
            this.pointViewerLabel.Text = "X -\nY -";
            this.pointViewerLabel.TextAlign = ContentAlignment.MiddleCenter;

            // Legend control que muestra las Series y conecta con los atributos del editor.
            this.Legend.Dock = DockStyle.Fill;
            this.Legend.onVisualizationChange=new LegendControl.VisualizationChange(refreshByLegend);
            legendSplit.Panel1.Controls.Add(this.Legend);
            legendSplit.Panel2.Controls.Add(this.pointViewerLabel);
            this.titleSplit.BorderStyle = BorderStyle.Fixed3D;
            this.titleSplit.Panel1.BackColor = Color.White;
            this.titleSplit.Panel1.Controls.Add(this.titleLabel);
            this.titleLabel.Dock = DockStyle.Fill;
            this.titleLabel.BackColor = Color.White;
            this.titleLabel.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Font = this.Font;
            this.titleLabel.Size = new Size(100, 100);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Title";
            this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.FontChanged += new EventHandler(this.OnFontChanged);
            this.ClientSize = new Size(1000, 1000);
            graphSplit.Panel1.Controls.Add(this.assi);
            this.Controls.Add(this.titleSplit);
            this.Name = "Plotter1";
            titleSplit.ResumeLayout(false);
            graphSplit.ResumeLayout(false);
            legendSplit.ResumeLayout(false);
            assi.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Same disposal order as LegendControl: components first, and the base control always
        /// last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
