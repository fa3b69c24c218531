// Stand-in for the Windows Forms chart control: Mono's System.Windows.Forms.DataVisualization
// throws NotImplementedException as soon as a chart area is added. Same namespace, with only the
// members that FormReport and its designer use. It draws with System.Drawing: the titles, a pie
// of the first pie series' points in proportion, or one bar per series, and a legend of their
// texts. Like the control it stands in for, it redraws itself when its titles, series or points
// change.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum Docking { Top, Right, Bottom, Left }

    public enum SeriesChartType { Column, Pie }

    public enum ChartImageFormat { Png }

    public class Chart : Control
    {
        private static readonly Color[] palette =
        {
            Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.IndianRed, Color.MediumPurple,
            Color.Goldenrod, Color.Teal, Color.Sienna, Color.HotPink, Color.SlateGray
        };

        public Chart()
        {
            Series = new SeriesCollection();
            Titles = new ObservableCollection<Title>();
            Legends = new Collection<Legend>();
            ChartAreas = new Collection<ChartArea>();
            BackColor = Color.White;
            DoubleBuffered = true;
            Titles.CollectionChanged += (sender, e) => Invalidate();
            Series.CollectionChanged += (sender, e) =>
            {
                foreach (Series added in e.NewItems ?? new Series[0])
                {
                    added.Points.CollectionChanged += (pointsSender, pointsEvent) => Invalidate();
                }
                Invalidate();
            };
        }

        public SeriesCollection Series { get; private set; }

        public ObservableCollection<Title> Titles { get; private set; }

        public Collection<Legend> Legends { get; private set; }

        public Collection<ChartArea> ChartAreas { get; private set; }

        public int BorderlineWidth { get; set; }

        /// <summary>
        /// The format argument is ignored, and the image is always PNG at the control's size, at
        /// least 1 by 1. The library's SaveImage writes the format it is given, though this enum
        /// offers only Png.
        /// </summary>
        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            using (var bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Draw(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                }
                bitmap.Save(imageStream, ImageFormat.Png);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        private void Draw(Graphics g, Rectangle bounds)
        {
            g.Clear(BackColor);
            if (BorderlineWidth > 0)
            {
                g.DrawRectangle(new Pen(Color.Gray, BorderlineWidth), 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
            int top = bounds.Top + 4;
            foreach (Title title in Titles)
            {
                SizeF size = g.MeasureString(title.Text, title.Font);
                g.DrawString(title.Text, title.Font, new SolidBrush(title.ForeColor), bounds.Left + (bounds.Width - size.Width) / 2, top);
                top += (int)size.Height + 4;
            }

            Series pie = Series.FirstOrDefault(s => s.ChartType == SeriesChartType.Pie);
            var legend = pie != null
                ? pie.Points.Select(p => p.LegendText).ToList()
                : Series.Select(s => s.Name).ToList();
            int legendHeight = Legends.Count > 0 ? legend.Count * (Font.Height + 2) + 4 : 0;
            var plot = new Rectangle(bounds.Left + 10, top, bounds.Width - 20, bounds.Bottom - top - legendHeight - 6);
            if (plot.Width <= 0 || plot.Height <= 0)
            {
                return;
            }

            if (pie != null)
            {
                double total = pie.Points.Sum(p => p.YValue);
                int side = Math.Min(plot.Width, plot.Height);
                var circle = new Rectangle(plot.Left + (plot.Width - side) / 2, plot.Top, side, side);
                float start = -90f;
                for (int i = 0; i < pie.Points.Count && total > 0; i++)
                {
                    float sweep = (float)(360.0 * pie.Points[i].YValue / total);
                    g.FillPie(new SolidBrush(palette[i % palette.Length]), circle, start, sweep);
                    start += sweep;
                }
            }
            else if (Series.Count > 0)
            {
                double max = Math.Max(1, Series.Max(s => s.Points.Count > 0 ? s.Points.Max(p => p.YValue) : 0));
                Color gridColor = ChartAreas.Count > 0 ? ChartAreas[0].AxisY.MajorGrid.LineColor : Color.Gainsboro;
                for (int line = 1; line <= 4; line++)
                {
                    int y = plot.Bottom - plot.Height * line / 4;
                    g.DrawLine(new Pen(gridColor), plot.Left, y, plot.Right, y);
                }
                float slot = (float)plot.Width / Series.Count;
                for (int i = 0; i < Series.Count; i++)
                {
                    // Each series becomes one bar of the sum of its points, whereas the library's
                    // column chart draws one column per point.
                    double value = Series[i].Points.Sum(p => p.YValue);
                    float height = (float)(plot.Height * value / max);
                    g.FillRectangle(new SolidBrush(palette[i % palette.Length]), plot.Left + i * slot + slot / 4, plot.Bottom - height, slot / 2, height);
                }
                g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            }

            if (Legends.Count > 0)
            {
                int y = plot.Bottom + 6;
                for (int i = 0; i < legend.Count; i++)
                {
                    string text = legend[i] ?? "";
                    SizeF size = g.MeasureString(text, Font);
                    float x = bounds.Left + (bounds.Width - size.Width - 14) / 2;
                    g.FillRectangle(new SolidBrush(palette[i % palette.Length]), x, y + 2, 10, 10);
                    g.DrawString(text, Font, Brushes.Black, x + 14, y);
                    y += Font.Height + 2;
                }
            }
        }
    }

    public class Title
    {
        /// <summary>
        /// Docking is stored but never read when drawing, so every title goes centred at the top.
        /// The library places a title at its docked side.
        /// </summary>
        public Title(string text, Docking docking, Font font, Color color)
        {
            Text = text;
            Docking = docking;
            Font = font;
            ForeColor = color;
        }

        public string Text { get; set; }

        public Docking Docking { get; set; }

        public Font Font { get; set; }

        public Color ForeColor { get; set; }
    }

    public class Legend
    {
        public Legend(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Docking and Alignment are never read here, so the legend is always drawn under the plot
        /// and centred. The library places the legend by these properties.
        /// </summary>
        public Docking Docking { get; set; }

        public StringAlignment Alignment { get; set; }
    }

    public class ChartArea
    {
        public ChartArea(string name)
        {
            Name = name;
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public string Name { get; set; }

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }
    }

    public class Axis
    {
        public Grid MajorGrid { get; } = new Grid();
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Black;

        public int LineWidth { get; set; } = 1;
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection();
        }

        public string Name { get; set; }

        public SeriesChartType ChartType { get; set; }

        public DataPointCollection Points { get; private set; }
    }

    public class SeriesCollection : ObservableCollection<Series>
    {
        public Series this[string name]
        {
            get { return this.First(s => s.Name == name); }
        }

        public Series Add(string name)
        {
            var series = new Series(name);
            Add(series);
            return series;
        }
    }

    public class DataPoint
    {
        public double YValue { get; set; }

        public string LegendText { get; set; }
    }

    public class DataPointCollection : ObservableCollection<DataPoint>
    {
        public DataPoint Add(double y)
        {
            var point = new DataPoint { YValue = y };
            Add(point);
            return point;
        }
    }
}
