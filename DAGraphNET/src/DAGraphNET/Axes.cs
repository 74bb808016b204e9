/*
 * Draws a two-dimensional plot of a list of data series, with a bottom strip for x ticks, a left
 * strip for y ticks and a main area for the series and grid lines. Two GraphAxes objects convert
 * between data values and pixels, and each keeps the full data range and the currently shown view
 * window. Zoom, Move and ClearZoom change that window and set the modify flag. The next paint of
 * the main area then rebuilds the cached line and marker paths; other paints only redraw the
 * cached paths. On the main area, a left drag zooms in or restores the full view, and a right drag
 * pans. A right click on an axis strip opens that axis in an editor dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DAGraphNET
{
    class Axes : Panel
    {
        /// <summary>
        /// Raised for every mouse move over the main area, with coordinates in main-area pixels;
        /// ToData turns them into data values.
        /// </summary>
        public event MouseEventHandler MainAreaMouseMove;

        /// <summary>
        /// Axis objects that map data values to main-area pixels and back, and that hold the data
        /// and view ranges used by every draw method.
        /// </summary>
        protected GraphAxes x;
        protected GraphAxes y;
        /// <summary>
        /// The caller's own list, kept by reference, so series the caller adds or changes appear at
        /// the next path rebuild.
        /// </summary>
        protected List<GraphData> data;
        protected List<Pen> pens;
        /// <summary>
        /// Cached paths and pens from the last rebuild, with one entry per visible series at the
        /// same index in all four lists; DrawSeries disposes and refills them together.
        /// </summary>
        protected List<GraphicsPath> dataPaths;
        protected List<GraphicsPath> markerPaths;
        protected List<Pen> penPaths;
        protected List<bool> markerFill;
        /// <summary>
        /// Tick-count limit: when the view span divided by the step exceeds it, the axis is
        /// switched to AutoStep before ticks are drawn.
        /// </summary>
        protected Int32 maxTick;
        protected Int32 axesWidth;
        protected Pen gridPen;
        /// <summary>
        /// True while the full data extent is shown. A zoom clears it, and it gates panning,
        /// undo-zoom and the extent recalculation in Redraw.
        /// </summary>
        protected Boolean autoSize;
        /// <summary>
        /// Dirty flag. When set, the next DrawSeries paint rebuilds every path from the data.
        /// </summary>
        protected Boolean modify;
        /// <summary>
        /// Anchor of a mouse drag: the fixed corner of a zoom rectangle, or the previous point of a
        /// pan, which is updated on every move.
        /// </summary>
        protected Point mainPanelMouseDownPosition;

        protected Panel xPanel, yPanel, mainPanel, selectionPanel;
        protected List<Label> xTicLabels, yTicLabels;
        protected Label xOrder, yOrder;

        /// <summary>
        /// Returns the internal list itself, so changing it changes the colours used at the next
        /// rebuild.
        /// </summary>
        public List<Pen> SeriesPens
        {
            get { return pens; }
        }

        /// <summary>
        /// Lets callers place their own controls over the plot area.
        /// </summary>
        public Control.ControlCollection MainAreaControl
        {
            get { return mainPanel.Controls; }
        }

        public Axes(List<GraphData> series)
        {
            // If setup throws, the control disposes what it has built so far and rethrows the
            // original exception.
            try
            {
                maxTick = 80;
                data = series;
                x = new GraphAxes();
                y = new GraphAxes();
                // Only the y axis is marked Revert; the two axes are otherwise set up the same
                // way.
                y.Revert = true;
                autoSize = true;

                // Series colours are picked by series index modulo the 12 pens below, so the 13th
                // series reuses red.
                pens = new List<Pen>();
                pens.Add(Pens.Red);
                pens.Add(Pens.Blue);
                pens.Add(Pens.Green);
                pens.Add(Pens.Magenta);
                pens.Add(Pens.Orange);
                pens.Add(Pens.Coral);
                pens.Add(Pens.Cyan);
                pens.Add(Pens.Violet);
                pens.Add(Pens.GreenYellow);
                pens.Add(Pens.Gray);
                pens.Add(Pens.Brown);
                pens.Add(Pens.Black);

                dataPaths = new List<GraphicsPath>();
                markerPaths = new List<GraphicsPath>();
                penPaths = new List<Pen>();
                markerFill = new List<Boolean>();

                gridPen = new Pen(Brushes.Black);
                gridPen.DashStyle = DashStyle.Custom;
                gridPen.DashPattern = new float[2] { 5.0F, 5.0F };

                // Thickness in pixels of both axis strips, and the offset of the main area from
                // the left edge.
                axesWidth = 60;

                InizializeComponents();
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }



        /// <summary>
        /// Builds the child panels and labels with placeholder positions and sizes; ResizeHandler
        /// sets the real layout. Layout is suspended while this runs so the placeholders cause no
        /// intermediate layouts.
        /// </summary>
        protected virtual void InizializeComponents()
        {
            Int32 i;
            // Only one tick label is made per axis here; DrawX and DrawY add more on demand.
            const Int32 ticLabels = 1;

            xPanel = new Panel();
            yPanel = new Panel();
            mainPanel = new Panel();
            selectionPanel = new Panel();              

            SuspendLayout();
            xPanel.SuspendLayout();
            yPanel.SuspendLayout();
            selectionPanel.SuspendLayout();
            mainPanel.SuspendLayout();                                    

            xPanel.BorderStyle = BorderStyle.FixedSingle;
            xPanel.BackColor = Color.Transparent;
            xPanel.Location = new Point(axesWidth, axesWidth);
            // The name is compared in axeEditor to decide which axis to edit, so it must stay
            // "xPanel".
            xPanel.Name = "xPanel";
            xPanel.Size = new Size(axesWidth, axesWidth);
            xPanel.Paint += new PaintEventHandler(DrawX);
            xPanel.Margin = new Padding(0);
            xPanel.Padding = new Padding(0);
            xPanel.MouseClick += new MouseEventHandler(axeEditor);

            xOrder = new Label();            
            xOrder.Font = this.Font;
            xOrder.Text = "###";
            xOrder.BorderStyle = BorderStyle.FixedSingle;
            xOrder.BackColor = Color.Transparent;
            xOrder.AutoSize = true;
            xOrder.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            // Placed 36 pixels down the 60-pixel strip (3/5 of axesWidth); DrawX later moves it to
            // the right edge.
            xOrder.Location = new Point(0, (Int32)(axesWidth*3/5.0));
            xOrder.Anchor = AnchorStyles.Left;
            xPanel.Controls.Add(xOrder);

            xTicLabels = new List<Label>();
            for (i = 0; i < ticLabels; i++)
            {
                xTicLabels.Add(new Label());                
                xTicLabels[i].Font = this.Font;
                xTicLabels[i].Text = "###";
                xTicLabels[i].BorderStyle = BorderStyle.None;
                xTicLabels[i].BackColor = Color.Transparent;
                xTicLabels[i].AutoSize = true;
                xTicLabels[i].Location = new Point(0, 0);
                xTicLabels[i].Visible = false;
                xPanel.Controls.Add(xTicLabels[i]);
            }

            yPanel.BorderStyle = BorderStyle.FixedSingle;
            yPanel.BackColor = Color.Transparent;
            yPanel.Location = new Point(axesWidth, axesWidth);
            // Compared in axeEditor to select the y axis.
            yPanel.Name = "yPanel";
            yPanel.Size = new Size(axesWidth, axesWidth);
            yPanel.Paint += new PaintEventHandler(DrawY);
            yPanel.Margin = new Padding(0);
            yPanel.Padding = new Padding(0);
            yPanel.MouseClick += new MouseEventHandler(axeEditor);

            yOrder = new Label();
            yOrder.Font = this.Font;
            yOrder.Text = "###";
            yOrder.BorderStyle = BorderStyle.FixedSingle;
            yOrder.BackColor = Color.Transparent;
            yOrder.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);            
            yOrder.AutoSize = true;
            yOrder.Location = new Point(0, 5);
            yPanel.Controls.Add(yOrder);

            yTicLabels = new List<Label>();
            for (i = 0; i < ticLabels; i++)
            {
                yTicLabels.Add(new Label());                
                yTicLabels[i].Font = this.Font;
                yTicLabels[i].Text = "###";
                yTicLabels[i].BorderStyle = BorderStyle.None;
                yTicLabels[i].BackColor = Color.Transparent;
                yTicLabels[i].AutoSize = true;
                yTicLabels[i].Location = new Point(0, 0);
                yTicLabels[i].Visible = false;
                yPanel.Controls.Add(yTicLabels[i]);
            }

            mainPanel.BorderStyle = BorderStyle.FixedSingle;
            mainPanel.BackColor = Color.Transparent;
            mainPanel.Location = new Point(axesWidth, axesWidth);
            mainPanel.Name = "mainPanel";
            mainPanel.Size = new Size(axesWidth, axesWidth);
            mainPanel.Paint += new PaintEventHandler(DrawSeries);
            // Both mouse-move handlers run on each move: the first forwards the event and the
            // second handles drag selection and panning.
            mainPanel.MouseMove += new MouseEventHandler(MouseMoveCall);
            mainPanel.MouseDown += new MouseEventHandler(mainPanel_MouseDown);
            mainPanel.MouseMove += new MouseEventHandler(mainPanel_MouseMove);
            mainPanel.MouseUp += new MouseEventHandler(mainPanel_MouseUp);
            mainPanel.Margin = new Padding(0);
            mainPanel.Padding = new Padding(0);
            // Grid handlers are attached after DrawSeries, so grid lines are painted over the
            // series.
            mainPanel.Paint += new PaintEventHandler(DrawXGrid);
            mainPanel.Paint += new PaintEventHandler(DrawYGrid);

            selectionPanel.Location = new Point(0, 0);
            selectionPanel.Size = new Size(0, 0);
            selectionPanel.Visible = false;
            selectionPanel.BorderStyle = BorderStyle.FixedSingle;
            selectionPanel.BackColor = Color.Transparent;
            // The selection rectangle is a child of the main area, so its location is in main-area
            // pixels like the mouse coordinates.
            mainPanel.Controls.Add(selectionPanel);


            Resize += new EventHandler(ResizeHandler);

            BackColor = Color.White;
            // Controls added earlier sit higher in the z-order, so the main area covers the axis
            // strips where they overlap.
            Controls.Add(mainPanel);     
            Controls.Add(yPanel);
            Controls.Add(xPanel);

            
          
            xPanel.ResumeLayout(false);
            yPanel.ResumeLayout(false);
            selectionPanel.ResumeLayout(false);
            mainPanel.ResumeLayout(false);           
            ResumeLayout(false);            
        }

        /// <summary>
        /// Lays out the three areas from the current size and gives the axes their pixel range.
        /// With Width 400 and Height 300, xPanel is 400x60 at (1,240), yPanel is 60x300 at (1,1),
        /// and the main area is 340x240 at (60,0), so x spans pixels 0 to 340 and y spans 0 to 240.
        /// </summary>
        protected void ResizeHandler(object sender, EventArgs e)
        {
            SuspendLayout();
            xPanel.SuspendLayout();
            yPanel.SuspendLayout();
            mainPanel.SuspendLayout();

            // A new size changes every data-to-pixel mapping, so the cached paths must be rebuilt.
            modify = true;

            xPanel.Location = new Point(1, Height-axesWidth);
            xPanel.Size = new Size(Width, axesWidth);

            yPanel.Location = new Point(1, 1);
            yPanel.Size = new Size(axesWidth, Height);

            mainPanel.Location = new Point(axesWidth, 0);
            mainPanel.Size = new Size(Width - axesWidth, Height - axesWidth);

            x.MaximumPanel = mainPanel.Width;            
            x.MinimumPanel = 0;            
            y.MaximumPanel = mainPanel.Height;           
            y.MinimumPanel = 0;           
               

            xPanel.ResumeLayout(false);
            yPanel.ResumeLayout(false);
            mainPanel.ResumeLayout(false);            
            ResumeLayout(false);
            Refresh();
        }

        protected void MouseMoveCall(Object sender, MouseEventArgs e)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot null it.
            MouseEventHandler handler = MainAreaMouseMove;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected void mainPanel_MouseDown(Object sender, MouseEventArgs e)
        {
            mainPanelMouseDownPosition = new Point(e.X, e.Y);
        }

        /// <summary>
        /// A left release decides the drag. Down-right (both deltas positive) zooms to the
        /// rectangle; up-left (both negative) restores the full extent if zoomed; mixed or zero
        /// deltas only hide the rectangle. For example, pressing at (50,40) and releasing at
        /// (150,100) zooms to Rectangle(50,40,100,60).
        /// </summary>
        protected void mainPanel_MouseUp(Object sender, MouseEventArgs e)
        {
            Int32 xShift, yShift;
            Rectangle zoomPanel;
            Panel panel = null;
            Point point;

            if (e.Button == MouseButtons.Left)
            {
                point = new Point(e.X, e.Y);

                xShift = point.X - mainPanelMouseDownPosition.X;
                yShift = point.Y - mainPanelMouseDownPosition.Y;
                if (xShift > 0 && yShift > 0)
                {
                    zoomPanel = new Rectangle(mainPanelMouseDownPosition.X, mainPanelMouseDownPosition.Y, xShift, yShift);
                    Zoom(zoomPanel);
                    autoSize = false;
                }
                else if (xShift < 0 && yShift < 0)
                {
                    if (autoSize == false)
                    {
                        // ClearZoom runs only when zoomed, so an up-left drag in the full view
                        // does nothing.
                        ClearZoom();
                        autoSize = true;
                    }
                }

                selectionPanel.Visible = false;
                Refresh();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Restores the cross cursor after a right-button pan, which set the hand cursor.
                panel = (Panel)sender;
                panel.Cursor = Cursors.Cross;
            }


        }

        /// <summary>
        /// A left drag draws the selection rectangle, shown only while the pointer is down-right of
        /// the anchor. A right drag pans, but only while zoomed.
        /// </summary>
        protected void mainPanel_MouseMove(Object sender, MouseEventArgs e)
        {
            Int32 xShift, yShift;
            Panel panel = null;
            Point shift;

            if (e.Button == MouseButtons.Left)
            {
                Point realtime = new Point(e.X, e.Y);
                
                xShift = realtime.X - mainPanelMouseDownPosition.X;
                yShift = realtime.Y - mainPanelMouseDownPosition.Y;
                if (xShift > 0 && yShift > 0)
                {
                    selectionPanel.Location = mainPanelMouseDownPosition;
                    selectionPanel.Size = new Size(xShift, yShift);
                    selectionPanel.Visible = true;                    
                }
                else
                {
                    selectionPanel.Visible = false;
                }

            }
            else if (e.Button == MouseButtons.Right && autoSize == false)
            {
                Point realtime = new Point(e.X, e.Y);

                // The shift is the previous point minus the current one, and the anchor then moves
                // to the current point, so each event pans only by the latest movement. Moving
                // from (100,100) to (90,100) gives shift (10,0).
                xShift = mainPanelMouseDownPosition.X - realtime.X;
                yShift = mainPanelMouseDownPosition.Y - realtime.Y;
                panel = (Panel)sender;
                panel.Cursor = Cursors.Hand;                
                mainPanelMouseDownPosition = realtime;
                shift = new Point(xShift, yShift);

                // Refresh runs only when at least one axis actually moved.
                if (Move(shift))
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// On a right click, picks the axis from the clicked strip's Name, shows the editor
        /// modally, and then forces a full rebuild so the edited settings take effect.
        /// </summary>
        protected void axeEditor(Object sender, MouseEventArgs e)
        {
            GraphAxes axe = null;
            string label = null;
            Editor editor;
            Panel panel = null;
            
            editor = null;
            axe = null;
            label = "";
            panel = (Panel)sender;

            if (e.Button == MouseButtons.Right)
            {
                if (panel.Name == "xPanel")
                {
                    axe = x;
                    label = "X";                    
                }
                if (panel.Name == "yPanel")
                {
                    axe = y;
                    label = "Y";
                }

                if (axe != null)
                {
                    editor = new Editor(axe, Editor.ButtonType.OK);
                    editor.Text = label;
                    editor.ShowDialog();
                    editor.Dispose();

                    modify = true;
                    Refresh();
                }
            }

        }

        /// <summary>
        /// Draws dashed vertical grid lines across the main area at every x step inside the view,
        /// using a Graphics made for the panel rather than the paint event's.
        /// </summary>
        protected void DrawXGrid(object sender, PaintEventArgs e)
        {
            Single driver;
            GraphicsPath graphicsPath = null;
            Graphics graphics = null;

            if (x.Grid)
            {
                graphicsPath = new GraphicsPath();

                if ((x.MaximumDataView - x.MinimumDataView) / x.Step > maxTick)
                {
                    x.AutoStep = true;
                }
                driver = GraphAxes.Round(x.MinimumDataView, true);
                // Steps down from the rounded start while one more step would still be above the
                // view minimum, so the loop ends with driver no more than one step above it. If
                // Round gave 10 with minimum 3 and step 2, driver goes 10, 8, 6, 4, and the first
                // line is at 4.
                while (driver - x.Step > x.MinimumDataView)
                {
                    driver -= x.Step;
                }

                while (driver <= x.MaximumDataView)
                {
                    graphicsPath.AddLine(new Point(x.ToPanel(driver), 0), new Point(x.ToPanel(driver), mainPanel.Height));
                    driver += x.Step;
                    // Starting a new figure after each line keeps the lines separate, so DrawPath
                    // does not join their ends.
                    graphicsPath.StartFigure();
                }

                graphics = mainPanel.CreateGraphics();
                graphics.DrawPath(gridPen, graphicsPath);
                graphics.Dispose();
                graphicsPath.Dispose();
            }
        }

        /// <summary>
        /// Draws x ticks and labels. Tick values are divided by 10 to the power of the axis Order,
        /// and that power is shown once in xOrder. With Order 3 the divider is 1000, so the tick at
        /// 2500 is labelled "2.5".
        /// </summary>
        protected void DrawX(object sender, PaintEventArgs e)
        {
            Int32 i;
            Single driver, divider;
            GraphicsPath graphicsPath = null;
            Graphics graphics = null;

            graphicsPath = new GraphicsPath();
            divider = x.Order();
            divider = (Single)Math.Pow(10, divider);            
            xOrder.Text = divider.ToString("#e-00");
            Point xOrderLocation = xOrder.Location;
            // Uses xOrder's autosized width, now set for the new text, to right-align it 10 pixels
            // from the strip's edge.
            xOrder.Location = new Point(xPanel.Width - xOrder.Width - 10, xOrderLocation.Y);

            if ((x.MaximumDataView - x.MinimumDataView) / x.Step > maxTick)
            {
                x.AutoStep = true;
            }
            driver = GraphAxes.Round(x.MinimumDataView, true);
            while (driver - x.Step > x.MinimumDataView)
            {
                driver -= x.Step;
            }
            i = 0;
            while (driver <= x.MaximumDataView)
            {
                // xPanel starts at the left edge but the main area starts at axesWidth, so adding
                // axesWidth aligns ticks with the grid. Ticks run from TicLength up to the top
                // edge.
                graphicsPath.AddLine(new Point(x.ToPanel(driver) + axesWidth, x.TicLength), new Point(x.ToPanel(driver) + axesWidth, 0));

                // Labels are created only when there are more ticks than labels, and they are
                // never removed; the loop after this one hides the unused ones.
                if (xTicLabels.Count <= i)
                {
                    xTicLabels.Add(new Label());
                    xTicLabels[i].Font = this.Font;                    
                    xTicLabels[i].BorderStyle = BorderStyle.None;
                    xTicLabels[i].BackColor = Color.Transparent;
                    xTicLabels[i].AutoSize = true;
                    xPanel.Controls.Add(xTicLabels[i]);
                }
                xTicLabels[i].Text = ((Single)(driver/divider)).ToString("0.####");
                // The label is centred under its tick, 2 pixels below the tick's end, using its
                // autosized width after the text is set.
                xTicLabels[i].Location = new Point((x.ToPanel(driver) + axesWidth) - xTicLabels[i].Width/2, x.TicLength + 2);
                xTicLabels[i].Visible = true;


                driver += x.Step;
                graphicsPath.StartFigure();
                i++;
            }

            while(i<xTicLabels.Count)
            {
                xTicLabels[i].Visible = false;
                i++;
            }

            graphics = xPanel.CreateGraphics();
            graphics.DrawPath(Pens.Black, graphicsPath);
            graphics.Dispose();
            graphicsPath.Dispose();

            return;
        }

        /// <summary>
        /// Draws dashed horizontal grid lines across the main area at every y step inside the view,
        /// with the same start-value search as DrawXGrid.
        /// </summary>
        protected void DrawYGrid(object sender, PaintEventArgs e)
        {
            Single driver;
            GraphicsPath graphicsPath = null;
            Graphics graphics = null;

            if (y.Grid)
            {
                graphicsPath = new GraphicsPath();

                if ((y.MaximumDataView - y.MinimumDataView) / y.Step > maxTick)
                {
                    y.AutoStep = true;
                }
                driver = GraphAxes.Round(y.MinimumDataView, true);
                while (driver - y.Step > y.MinimumDataView)
                {
                    driver -= y.Step;
                }

                while (driver <= y.MaximumDataView)
                {
                    graphicsPath.AddLine(new Point(0, y.ToPanel(driver)), new Point(mainPanel.Width, y.ToPanel(driver)));
                    driver += y.Step;
                    graphicsPath.StartFigure();
                }

                graphics = mainPanel.CreateGraphics();
                graphics.DrawPath(gridPen, graphicsPath);
                graphics.Dispose();
                graphicsPath.Dispose();
            }
        }

        /// <summary>
        /// Draws y ticks against the right edge of yPanel, with labels to the left of each tick.
        /// Values are scaled by 10 to the power of Order, as DrawX does for x.
        /// </summary>
        protected void DrawY(object sender, PaintEventArgs e)
        {
            Int32 i;            
            Single driver, divider;
            GraphicsPath graphicsPath = null;
            Point point;
            Graphics graphics = null;

            graphicsPath = new GraphicsPath();
            divider = y.Order();
            divider = (Single)Math.Pow(10, divider);
            yOrder.Text = divider.ToString("#e-00");

            if ((y.MaximumDataView - y.MinimumDataView) / y.Step > maxTick)
            {
                y.AutoStep = true;
            }
            // Passes false to Round where DrawX passes true; the start search that follows is
            // otherwise the same.
            driver = GraphAxes.Round(y.MinimumDataView, false);
            while (driver - y.Step > y.MinimumDataView)
            {
                driver -= y.Step;
            }
            i = 0;
            while (driver <= y.MaximumDataView)
            {
                point = new Point(yPanel.Width - y.TicLength, y.ToPanel(driver));
                graphicsPath.AddLine(point, new Point(yPanel.Width, y.ToPanel(driver)));

                if (yTicLabels.Count <= i)
                {
                    yTicLabels.Add(new Label());
                    yTicLabels[i].Font = this.Font;                    
                    yTicLabels[i].BorderStyle = BorderStyle.None;
                    yTicLabels[i].BackColor = Color.Transparent;
                    yTicLabels[i].AutoSize = true;
                    yPanel.Controls.Add(yTicLabels[i]);
                }
                yTicLabels[i].Text = ((Single)(driver / divider)).ToString("0.####");
                // Moves the label so its right edge touches the tick's start and its middle lines
                // up with the tick.
                point.X -= yTicLabels[i].Width;
                point.Y -= yTicLabels[i].Height / 2;
                yTicLabels[i].Location = point;
                yTicLabels[i].Visible = true;

                driver += y.Step;
                graphicsPath.StartFigure();
                i++;
            }

            while (i < yTicLabels.Count)
            {
                yTicLabels[i].Visible = false;
                i++;
            }

            graphics = yPanel.CreateGraphics();
            graphics.DrawPath(Pens.Black, graphicsPath);
            graphics.Dispose();
            graphicsPath.Dispose();

            return;
        }

        /// <summary>
        /// Paints every visible series from cached paths. The paths are rebuilt first when modify
        /// is set or when the panel size differs from the last size stored in Module1.
        /// </summary>
        protected void DrawSeries(object sender, PaintEventArgs e)
        {            
            Int32 i, j;
            Panel panel = null;
            GraphData singleData = null;
            GraphicsPath graphicsPath=null, marker=null;
            Point set1, set2;
            Color color;
            
            panel = (Panel)sender;

            if (Module1.lastPlotWidth != panel.Width || Module1.lastPlotHeight != panel.Height)
            {
                Module1.lastPlotWidth = panel.Width;
                Module1.lastPlotHeight = panel.Height;
                modify = true;
            }

            if (modify == true)
            {
                // The pens and paths of the last rebuild are released before the lists are cleared.
                for (i = 0; i < dataPaths.Count; i++)
                {
                    dataPaths[i].Dispose();
                    markerPaths[i].Dispose();
                    penPaths[i].Dispose();
                }
                dataPaths.Clear();
                markerPaths.Clear();
                penPaths.Clear();
                markerFill.Clear();
                modify = false;
                j = 0;
                // j counts every series, visible or not, so data[j] is the same object as
                // singleData and colours stay tied to a series' position in the list. i indexes
                // only the cached visible ones.
                foreach (GraphData tmp in data)
                {
                    singleData = tmp;
                    if (singleData.Visible)
                    {
                        graphicsPath = new GraphicsPath();
                        marker = new GraphicsPath();
                        // set2 holds the previous point in pixels. It starts at point 0, so the
                        // first segment joins point 0 to itself.
                        set2 = ToPanel(singleData.Point2D(0));                        
                        Boolean inView = false;
                        for (i = 0; i < singleData.Count; i++)
                        {
                            set1 = ToPanel(singleData.Point2D(i));

                            // A visible point adds the segment from the previous point, when the
                            // series has a line width, and a marker at its own position.
                            if (IsVisible(singleData.Point2D(i)))
                            {
                                if (data[j].LineWidth > 0)
                                {
                                    graphicsPath.AddLine(set2, set1);
                                }

                                marker.AddPath(singleData.CreateMarker(set1), false);
                                inView = true;
                            }
                            else
                            {
                                // Leaving the view: the segment from the last visible point to
                                // this one is drawn, and a new figure starts so the next visible
                                // run is not joined to it.
                                if (inView == true)
                                {
                                    if (data[j].LineWidth > 0)
                                    {
                                        graphicsPath.AddLine(set2, set1);
                                        graphicsPath.StartFigure();
                                    }
                                }
                                else
                                {
                                    // Both ends are out of view. The segment is kept if the
                                    // distance from the panel centre to its line is less than half
                                    // the panel diagonal. Equal X values give a vertical line, whose
                                    // distance is taken along x.
                                    Double m = (Double)(set2.Y - set1.Y) / (Double)(set2.X - set1.X);
                                    // m is the slope and n the intercept of the line through both
                                    // points. With equal X values m is infinite or NaN, which the
                                    // vertical branch below avoids using. Example: on a 200x100
                                    // panel the centre is (100,50) and half the diagonal is about
                                    // 111.8. Points (-50,-20) and (300,-20) give m 0 and n -20, so
                                    // the distance is 70 and the segment is drawn.
                                    Double n = set1.Y - set1.X * m;
                                    Double distance = (set2.X == set1.X) ? Math.Abs(panel.Width / 2.0 - set1.X) : Math.Abs(panel.Height / 2.0 - m * panel.Width / 2.0 - n) / (Math.Sqrt(1 + m * m));
                                    if (data[j].LineWidth > 0 && distance < (Math.Sqrt(Math.Pow(panel.Height / 2.0, 2) + Math.Pow(panel.Width / 2.0, 2))))
                                    {
                                        graphicsPath.AddLine(set2, set1);
                                        graphicsPath.StartFigure();
                                    }
                                }
                                inView = false;

                            }


                            set2 = set1;
                        }
                        // The pen takes the series colour and the series line width, and its brush
                        // is used later for filled markers.
                        color = pens[j % pens.Count].Color;
                        penPaths.Add(new Pen(color, data[j].LineWidth));
                        markerPaths.Add(marker);
                        dataPaths.Add(graphicsPath);
                        markerFill.Add(singleData.MarkerFill);
                    }
                    j++;
                }
            }

            // Each visible series is drawn from its cached path with its own pen. Markers are
            // filled with the pen's brush when MarkerFill is set, and outlined otherwise.
            for (i = 0; i < dataPaths.Count; i++)
            {
                e.Graphics.DrawPath(penPaths[i], dataPaths[i]);
                if (markerFill[i]==true)
                {
                    e.Graphics.FillPath(penPaths[i].Brush, markerPaths[i]);
                }
                else
                {
                    e.Graphics.DrawPath(penPaths[i], markerPaths[i]);
                }
            }

            return;
        }

        /// <summary>
        /// A point is visible only when both of its coordinates are inside their axis views.
        /// </summary>
        protected Boolean IsVisible(PointF data)
        {
            return (x.IsVisible(data.X) && y.IsVisible(data.Y)) ? true : false;
        }


        /// <summary>
        /// Sets or reads the upper end of the full data range on both axes at once.
        /// </summary>
        public PointF MaximumData
        {
            get { return new PointF(x.MaximumData, y.MaximumData); }
            set
            {
                x.MaximumData = value.X;
                y.MaximumData = value.Y;
            }
        }

        public PointF MinimumData
        {
            get { return new PointF(x.MinimumData, y.MinimumData); }
            set
            {
                x.MinimumData = value.X;
                y.MinimumData = value.Y;
            }
        }

        /// <summary>
        /// Sets the full data range to the bounding box of all visible series and then resets each
        /// axis's zoom. Starting from the extreme Single values lets the first visible series
        /// replace them. If no series is visible, nothing changes and no rebuild is requested.
        /// </summary>
        public void ClearZoom()
        {            
            GraphData graphData = null;
            Int32 j;
            PointF max = new PointF(Single.MinValue, Single.MinValue);
            PointF min = new PointF(Single.MaxValue, Single.MaxValue);

            j = 0;
            foreach (GraphData tmp in data)
            {
                graphData = tmp;
                if (graphData.Visible)
                {
                    j++;
                    if (max.X < graphData.Maximum.X)
                    {
                        max.X = graphData.Maximum.X;
                    }
                    if (max.Y < graphData.Maximum.Y)
                    {
                        max.Y = graphData.Maximum.Y;
                    }
                    if (min.X > graphData.Minimum.X)
                    {
                        min.X = graphData.Minimum.X;
                    }
                    if (min.Y > graphData.Minimum.Y)
                    {
                        min.Y = graphData.Minimum.Y;
                    }
                }

            }

            if (j > 0)
            {
                // The new range is set before each axis's ClearZoom runs.
                MaximumData = max;
                MinimumData = min;

                x.ClearZoom();
                y.ClearZoom();

                modify = true;
            }
        }

        public Point ToPanel(PointF data)
        {
            return new Point(x.ToPanel(data.X), y.ToPanel(data.Y));
        }

        public PointF ToData(Point data)
        {
            return new PointF(x.ToData(data.X), y.ToData(data.Y));
        }

        /// <summary>
        /// Converts a rectangle in main-area pixels into the view window. The top edge gives the
        /// largest y and the bottom edge the smallest, because pixel y grows downward.
        /// </summary>
        public void Zoom(Rectangle zoomPanel)
        {
            Single xMin, xMax, yMin, yMax;

            xMin = x.ToData(zoomPanel.X);
            xMax = x.ToData(zoomPanel.X + zoomPanel.Width);
            yMax = y.ToData(zoomPanel.Y);
            yMin = y.ToData(zoomPanel.Y + zoomPanel.Height);
            x.MinimumDataView = xMin;
            x.MaximumDataView = xMax;
            y.MinimumDataView = yMin;
            y.MaximumDataView = yMax;
            modify = true;
        }

        /// <summary>
        /// Pans the view by a pixel shift. The difference ToData(shift) minus ToData(0) turns the
        /// shift into a data length rather than a position. Each axis moves only if its shifted
        /// window stays strictly inside the full data range, and the axes are checked
        /// independently. The method returns true if either axis moved. With x data 0..100, view
        /// 40..60 and a move of 5, the view becomes 45..65.
        /// </summary>
        public Boolean Move(Point shift)
        {
            Boolean canproceed;            
            Single xMove, yMove;

            canproceed = false;
            xMove = x.ToData(shift.X) - x.ToData(0);
            yMove = y.ToData(shift.Y) - y.ToData(0);
            if ((x.MinimumDataView + xMove > x.MinimumData) && ((x.MaximumDataView + xMove < x.MaximumData)))
            {
                x.MinimumDataView += xMove;
                x.MaximumDataView += xMove;
                canproceed = true;
            }
            if ((y.MinimumDataView + yMove > y.MinimumData) && ((y.MaximumDataView + yMove < y.MaximumData)))
            {
                y.MinimumDataView += yMove;
                y.MaximumDataView += yMove;
                canproceed = true;
            }

            // Set even when neither axis moved, so the next paint still rebuilds.
            modify = true;
            return canproceed;
        }

        /// <summary>
        /// Recomputes the data extent only in the full view, so a zoomed window survives data
        /// changes. It always forces a rebuild and repaint.
        /// </summary>
        public void Redraw()
        {
            if (autoSize)
            {
                ClearZoom();
            }
            modify = true;
            Refresh();
        }


    }
}
