using System;

namespace DAGraphNET
{
    /// <summary>
    /// One axis of the chart: the data range, the viewed (zoomed) part of it and the panel pixels it
    /// maps to. Revert makes data values grow toward MinimumPanel (the y axis).
    /// </summary>
    class GraphAxes
    {
        private float step;

        public GraphAxes()
        {
            MaximumData = MaximumDataView = 1;
            AutoStep = true;
            Grid = true;
            TicLength = 8;
        }

        public bool Revert { get; set; }
        public bool Grid { get; set; }
        public int TicLength { get; set; }
        public int MinimumPanel { get; set; }
        public int MaximumPanel { get; set; }
        public float MinimumData { get; set; }
        public float MaximumData { get; set; }
        public float MinimumDataView { get; set; }
        public float MaximumDataView { get; set; }

        /// <summary>
        /// While set, Step follows the view: 1, 2 or 5 times a power of ten, about ten ticks.
        /// </summary>
        public bool AutoStep { get; set; }

        public float Step
        {
            get
            {
                if (!AutoStep)
                {
                    return step;
                }
                double raw = (MaximumDataView - MinimumDataView) / 10.0;
                if (!(raw > 0))
                {
                    return 1;
                }
                double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
                double n = raw / mag;
                return (float)((n < 1.5 ? 1 : n < 3.5 ? 2 : n < 7.5 ? 5 : 10) * mag);
            }
            set
            {
                step = value;
                AutoStep = false;
            }
        }

        /// <summary>
        /// Shows the whole data range; an empty range is widened by one each side.
        /// </summary>
        public void ClearZoom()
        {
            if (MaximumData == MinimumData)
            {
                MaximumData += 1;
                MinimumData -= 1;
            }
            MinimumDataView = MinimumData;
            MaximumDataView = MaximumData;
        }

        public int ToPanel(float data)
        {
            double d = (data - MinimumDataView) / (MaximumDataView - MinimumDataView) * (MaximumPanel - MinimumPanel);
            return (int)(Revert ? MaximumPanel - d : MinimumPanel + d);
        }

        public float ToData(int panel)
        {
            double d = Revert ? MaximumPanel - panel : panel - MinimumPanel;
            return (float)(MinimumDataView + d / (MaximumPanel - MinimumPanel) * (MaximumDataView - MinimumDataView));
        }

        public bool IsVisible(float data)
        {
            return data >= MinimumDataView && data <= MaximumDataView;
        }

        /// <summary>
        /// Power of ten of the larger view bound, the scale of the tick labels.
        /// </summary>
        public int Order()
        {
            double m = Math.Max(Math.Abs(MinimumDataView), Math.Abs(MaximumDataView));
            return m > 0 ? (int)Math.Floor(Math.Log10(m)) : 0;
        }

        /// <summary>
        /// Rounds to the leading digit, up or down: Round(1234, true) is 2000, Round(1234, false) 1000.
        /// </summary>
        public static float Round(float value, bool up)
        {
            if (value == 0)
            {
                return 0;
            }
            double mag = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))));
            return (float)((up ? Math.Ceiling(value / mag) : Math.Floor(value / mag)) * mag);
        }
    }
}
