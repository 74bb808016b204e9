/*
 * Puts one Plotter in a top-level form, so a caller can open a graph window and reach the plotter
 * through GetGraph to fill it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DAGraphNET
{
    /// <summary>
    /// Viewer form whose only content is a Plotter filling the 600x600 client area; GetGraph
    /// exposes it.
    /// </summary>
    class WindowGraph : Form
    {
        private IContainer components;
        private Plotter graph;
        
        public WindowGraph()
        {
            bool ok = false;
            try 
            {
                this.components = null;
                InitializeComponent();
                ok = true;
            }
            finally
            {
                // If InitializeComponent throws, the form is disposed before the exception leaves.
                if (!ok)
                {
                    base.Dispose(true);
                }
            }
        }
        public Plotter GetGraph
        {
            get { return this.graph; }
        }
        /// <summary>
        /// The Plotter builds its own axes, legend and data list, so this only docks it and sizes
        /// the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.graph = new Plotter();
            this.graph.Dock = DockStyle.Fill;
            this.graph.Location = new Point(0, 0);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 600);
            this.Controls.Add(this.graph);
            this.Name = "DAGraphViewer";
            this.Text = "DAGraphViewer";
            this.DoubleBuffered = true; 
            this.ResumeLayout(false);
        }
    }
}
