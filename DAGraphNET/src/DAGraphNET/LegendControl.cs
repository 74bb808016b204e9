/*
 * Shows one row per series in a scrolling, top-down list and lets the user hide, edit or add
 * series from it. Each row is a panel filled with the series' pen colour, holding a label indented
 * 20 pixels. Both the panel and the label carry the series' index in Tag, so the handlers index
 * the data list and flowPanel.Controls with the same number. The data list is the caller's own
 * object, so adding or toggling series here changes what any other holder of that list sees. After
 * each user change the control calls onVisualizationChange so the owner can redraw, and Load must
 * be rerun whenever the list's length or order changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DAGraphNET
{
    class LegendControl : UserControl
    {
        /// <summary>
        /// Series list shared with the owner; a series' position in it equals its row's Tag and its
        /// index in flowPanel.Controls.
        /// </summary>
        private List<GraphData> data;
        /// <summary>
        /// Row colours: series i uses pens[i % pens.Count], so with 3 pens the fourth series (i =
        /// 3) reuses pens[0]; the list must hold at least one pen once any series exists.
        /// </summary>
        private List<Pen> pens;
        
        /// <summary>
        /// Owns the tooltip, so Dispose releases it.
        /// </summary>
        private Container components;
        private FlowLayoutPanel flowPanel;
        
        private Size oldSize;
        private ToolTip toolTip;

        /// <summary>
        /// Set during the bulk toggle so each per-row handler skips the callback, and the owner is
        /// told only once at the end.
        /// </summary>
        private bool disableDelegate;
        public delegate void VisualizationChange();
        /// <summary>
        /// A single callback slot rather than an event: assigning it replaces any earlier handler,
        /// and null means nobody is told.
        /// </summary>
        public VisualizationChange onVisualizationChange;

        //Double-clic izda para Mostrar/Ocutar curvas
        private void panelLabel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int i;
            Control c = null;
            if (e.Button == MouseButtons.Left)
            {
                // Sender may be either the panel or its label, since both share the Tag; the label
                // is Controls[0] of the row, so gray marks a hidden series and white a shown one.
                c = (Control)sender;
                i = (int)c.Tag;
                if (data[i].Visible)// Deja invisible la serie del editor y voltea el color
                {
                    data[i].Visible = false;
                    flowPanel.Controls[i].Controls[0].BackColor = Pens.Gray.Color;
                }
                else //Deja visible la serie del editor y voltea el color
                {
                    data[i].Visible = true;
                    flowPanel.Controls[i].Controls[0].BackColor = Pens.White.Color;
                }
                // Skipped when called from the bulk toggle in flowPanel_MouseDoubleClick.
                if (onVisualizationChange != null && !disableDelegate)
                {
                    onVisualizationChange();
                }
            }
        }
        // Clic derecho para editar curva
        private void panelLabel_MouseClick(object sender, MouseEventArgs e)
        {
            int i;
            Control c = null;
            Editor ed = null;
            if (e.Button == MouseButtons.Right)
            {
                c = (Control)sender;
                i = (int)c.Tag;
                // The editor works on the series object itself and offers only an OK button, so
                // its changes are kept whatever the user does.
                ed = new Editor(data[i], Editor.ButtonType.OK);
                ed.Text = data[i].Name;
                ed.ShowDialog();
                ed.Dispose();
                // Once the modal dialog closes, the series is refreshed and the row text is
                // updated to pick up a rename; the row index is unchanged, so no Load is needed.
                data[i].Refresh();
                flowPanel.Controls[i].Controls[0].Text = data[i].Name;
                if (onVisualizationChange != null && !disableDelegate)
                {
                    onVisualizationChange();
                }
            }
        }
        // Doble-clic izda. Crea una nueva serie
        // Doble-clic derecho ejecuta panelLabel_MouseDoubleClick en todos los paneles.
        private void flowPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            GraphData gd = null;
            IEnumerator enumerator = null;
            Editor ed = null;
            IDisposable disposeable;
            Control c = null;
            MouseEventArgs me = null;
            if (e.Button == MouseButtons.Left)
            {
                // A width of 8 pixels or less is treated as a collapsed legend, where adding a
                // series is ignored.
                if (this.Size.Width > 8)// Plotter invisible?
                {
                    // The new series starts with one point at (0, 0) and is added only if the
                    // editor reports ClickStatus true; Load then rebuilds the rows so the new row
                    // gets Tag = data.Count - 1. The callback below runs whether or not the series
                    // was kept.
                    gd = new GraphData("NEW DATA");
                    ed = new Editor(gd, Editor.ButtonType.OK_CANCEL);

                    PointF p = new PointF(0, 0);
                    gd.AddValue(p);
                    ed.Text = gd.Name;
                    ed.ShowDialog();
                    gd.Refresh();
                    if (ed.ClickStatus)
                    {
                        data.Add(gd);
                        Load();
                        this.Refresh();
                    }
                    ed.Dispose();
                    if (onVisualizationChange != null && !disableDelegate)
                    {
                        onVisualizationChange();
                    }
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                flowPanel.SuspendLayout();
                // The row handler ignores every button but the left, so the right click is resent
                // as a left one; each row's visibility is flipped rather than set, so shown series
                // become hidden and hidden ones shown.
                me = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
                this.disableDelegate = true;
                try
                {
                    for (enumerator = flowPanel.Controls.GetEnumerator(); enumerator.MoveNext(); )
                    {
                        c = (Control)enumerator.Current;
                        panelLabel_MouseDoubleClick(c, me);
                    }
                }
                finally
                {
                    disposeable = enumerator as IDisposable;
                    if (disposeable != null)
                    {
                        disposeable.Dispose();
                    }
                }
                flowPanel.ResumeLayout(false);
                // Cleared before the check so the single callback below fires.
                this.disableDelegate = false;
                if (onVisualizationChange != null && !disableDelegate)
                {
                    onVisualizationChange();
                }
            }
            this.Refresh();
        }
        private void flowPanel_Resize(object sender, EventArgs e)
        {
            IEnumerator enumerator = null;
            IDisposable disposeable;
            Control c = null;
            
            try
            {
                for (enumerator = flowPanel.Controls.GetEnumerator(); enumerator.MoveNext(); )
                {
                    c = (Control)enumerator.Current;
                    // Keeps each row as wide as the panel less its left and right margins; the
                    // labels follow because they are anchored left and right.
                    c.Width = flowPanel.Width - flowPanel.Margin.Size.Width;
                }
            }
            finally
            {
                disposeable = enumerator as IDisposable;
                if (disposeable != null)
                {
                    disposeable.Dispose();
                }
            }
        }
        /// <summary>
        /// Keeps references to both lists, not copies. If InitializeComponent or Load throws, the
        /// finally disposes the half-built control before the exception leaves.
        /// </summary>
        public LegendControl(List<GraphData> dataList, List<Pen> penList)
        {
            bool ok = false;
            try
            {
                this.data = dataList;
                this.pens = penList;
                // Must run before Load, which uses flowPanel and toolTip.
                InitializeComponent();
                disableDelegate = false;
                Load();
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

        /// <summary>
        /// Rows are 15 pixels high and sized to flowPanel's current width; the label starts at x =
        /// 20, so a 20-pixel strip of the panel's pen colour shows to its left as the colour key.
        /// </summary>
        public void Load()
        {
            Label label = null;
            Panel panel = null;
            int i = 0;
            GraphData gd = null;

            flowPanel.SuspendLayout();
            // All rows are rebuilt from scratch, so every Tag matches the current list order. The
            // old rows are disposed once removed.
            Control[] rows = new Control[flowPanel.Controls.Count];
            flowPanel.Controls.CopyTo(rows, 0);
            flowPanel.Controls.Clear();
            foreach (Control row in rows)
            {
                row.Dispose();
            }

            foreach (GraphData item in this.data)
            {
                gd = item;
                panel = new Panel();
                label = new Label();
                label.SuspendLayout();
                panel.SuspendLayout();
                label.BackColor = Color.White;
                label.BorderStyle = BorderStyle.None;
                label.Location = new Point(20, 0);
                label.Size = new Size(flowPanel.Width - 20, 15);
                label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                label.AutoSize = false;
                label.Name = gd.Name;
                label.Font = this.Font;
                label.Text = gd.Name;
                // The same handlers are attached to both panel and label, so a click on the colour
                // strip or on the text behaves the same.
                label.Tag = i;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.MouseDoubleClick += new MouseEventHandler(panelLabel_MouseDoubleClick);
                label.MouseClick += new MouseEventHandler(panelLabel_MouseClick);
                // The full name appears on hover, which matters when the fixed-size label clips
                // it.
                this.toolTip.SetToolTip(label, label.Text);
                panel.BackColor = pens[i % pens.Count].Color;
                panel.BorderStyle = BorderStyle.None;
                panel.Controls.Add(label);
                panel.Location = new Point(0, 0);
                panel.Size = new Size(flowPanel.Width, 15);
                panel.Tag = i;
                panel.MouseDoubleClick += new MouseEventHandler(panelLabel_MouseDoubleClick);
                panel.MouseClick += new MouseEventHandler(panelLabel_MouseClick);
                flowPanel.Controls.Add(panel);
                label.ResumeLayout(false);
                panel.ResumeLayout(false);
                i++;
            }
            flowPanel.ResumeLayout(false);
            flowPanel.Refresh();
        }
        /// <summary>
        /// Builds the flowPanel and the tooltip. The panel is docked to fill the control, lays rows
        /// top to bottom without wrapping, and scrolls when they overflow. The tooltip belongs to
        /// components, so Dispose releases it.
        /// </summary>
        public void InitializeComponent()
        {
            this.flowPanel = new FlowLayoutPanel();
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.flowPanel.SuspendLayout();
            this.SuspendLayout();

            //  FlowPanel
            this.flowPanel.BackColor = Color.White;
            this.flowPanel.BorderStyle = BorderStyle.None;
            this.flowPanel.Location = new Point(0, 0);
            this.flowPanel.Size = this.Size;
            oldSize = this.Size;
            this.flowPanel.FlowDirection = FlowDirection.TopDown;
            this.flowPanel.WrapContents = false;
            this.flowPanel.Dock = DockStyle.Fill;
            this.flowPanel.AutoScroll = true;
            this.flowPanel.MouseDoubleClick += new MouseEventHandler(flowPanel_MouseDoubleClick);
            this.flowPanel.Resize += new EventHandler(flowPanel_Resize);
            // Tooltip
            this.toolTip.AutomaticDelay = 100;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.IsBalloon = false;
            this.toolTip.ReshowDelay = 20;

            this.Controls.Add(this.flowPanel);
            this.flowPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Releases components before the base control; the finally still disposes the base if that
        /// throws, and the finalizer path skips components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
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
