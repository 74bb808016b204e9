/*
 * Holds the points of one chart series, each an x, y and z in data units, with the style they are
 * drawn in. Refresh recomputes the x-y bounding box, so Maximum and Minimum lag any AddValue until
 * it runs. NearPoint picks the stored point closest in x and y, and CreateMarker turns the marker
 * style into a GDI+ path around a panel pixel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DAGraphNET
{
    class PointF3D
    {
        public PointF3D()
        { }
        public PointF3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    /// <summary>
    /// One series of the chart: its points (x, y and an optional z), units and drawing style.
    /// Maximum and Minimum are the x-y bounding box as of the last Refresh.
    /// </summary>
    class GraphData
    {
        /// <summary>
        /// Points keep insertion order, and nothing sorts them by x.
        /// </summary>
        private List<PointF3D> points = new List<PointF3D>();

        public GraphData(string name)
        {
            Name = name;
            Visible = true;
            LineWidth = 1;
            Marker = MarkerType.None;
        }

        public string Name { get; set; }
        public bool Visible { get; set; }
        public float LineWidth { get; set; }
        public MarkerType Marker { get; set; }
        public bool MarkerFill { get; set; }
        public string XUnit { get; set; }
        public string YUnit { get; set; }
        public string ZUnit { get; set; }
        /// <summary>
        /// Returns the list itself, so callers can add or remove points directly, and the bounding
        /// box still waits for Refresh.
        /// </summary>
        public List<PointF3D> Points
        {
            get { return points; }
        }
        public int Count
        {
            get { return points.Count; }
        }
        public PointF Maximum { get; private set; }
        public PointF Minimum { get; private set; }

        public void AddValue(PointF p)
        {
            // 2-D points are stored with z 0, so in a series that mixes both forms they read as z
            // 0.
            points.Add(new PointF3D(p.X, p.Y, 0));
        }

        public void AddValue(PointF3D p)
        {
            points.Add(p);
        }

        public PointF Point2D(int i)
        {
            return new PointF(points[i].X, points[i].Y);
        }

        public void Refresh()
        {
            // Starting from the opposite extremes lets the first point set both bounds. An empty
            // series keeps Maximum at float.MinValue and Minimum at float.MaxValue, so Minimum
            // then lies above Maximum.
            PointF max = new PointF(float.MinValue, float.MinValue);
            PointF min = new PointF(float.MaxValue, float.MaxValue);
            foreach (PointF3D p in points)
            {
                max = new PointF(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y));
                min = new PointF(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y));
            }
            Maximum = max;
            Minimum = min;
        }

        /// <summary>
        /// The point nearest to p in data units; p itself when the series is empty.
        /// </summary>
        public PointF3D NearPoint(PointF p)
        {
            PointF3D near = new PointF3D(p.X, p.Y, 0);
            double min = double.MaxValue;
            foreach (PointF3D q in points)
            {
                // Squared distance orders points the same way the distance would, without a square
                // root. The strict < keeps the first of two equally near points: from p (0, 0),
                // (3, 4) and (-3, 4) both give 25, and (3, 4) wins.
                double d = (q.X - p.X) * (q.X - p.X) + (q.Y - p.Y) * (q.Y - p.Y);
                if (d < min)
                {
                    min = d;
                    // The stored object itself is returned, so changing it changes the series.
                    near = q;
                }
            }
            return near;
        }

        /// <summary>
        /// The marker shape, 6 pixels across, centred on a panel point.
        /// </summary>
        public GraphicsPath CreateMarker(Point p)
        {
            const int r = 3;
            GraphicsPath path = new GraphicsPath();
            switch (Marker)
            {
                case MarkerType.Star:
                    path.AddLine(p.X - r, p.Y - r, p.X + r, p.Y + r);
                    path.StartFigure();
                    path.AddLine(p.X - r, p.Y + r, p.X + r, p.Y - r);
                    path.StartFigure();
                    // Star draws both diagonals and then runs on into Plus for the horizontal and
                    // vertical strokes, four strokes in all. StartFigure keeps each stroke a
                    // separate line.
                    goto case MarkerType.Plus;
                case MarkerType.Plus:
                    path.AddLine(p.X - r, p.Y, p.X + r, p.Y);
                    path.StartFigure();
                    path.AddLine(p.X, p.Y - r, p.X, p.Y + r);
                    break;
                case MarkerType.Circle:
                    path.AddEllipse(p.X - r, p.Y - r, 2 * r, 2 * r);
                    break;
                case MarkerType.Square:
                    path.AddRectangle(new Rectangle(p.X - r, p.Y - r, 2 * r, 2 * r));
                    break;
                case MarkerType.UpperTriangle:
                    // Panel y grows downward, so UpperTriangle has its apex above the point and
                    // LowerTriangle below it.
                    path.AddPolygon(new Point[] { new Point(p.X, p.Y - r), new Point(p.X + r, p.Y + r), new Point(p.X - r, p.Y + r) });
                    break;
                case MarkerType.LowerTriangle:
                    path.AddPolygon(new Point[] { new Point(p.X, p.Y + r), new Point(p.X + r, p.Y - r), new Point(p.X - r, p.Y - r) });
                    break;
                default:
                    // libgdiplus fails on adding an empty path: None is the point itself
                    path.AddLine(p, p);
                    break;
            }
            return path;
        }
    }
}
