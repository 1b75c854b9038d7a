/*
 * Renders a line or curve chart onto a Bitmap with System.Drawing. DrawX or DrawEX runs first.
 * Each turns the data maxima into pixel extents, creates a new image and draws the background,
 * grid, axis labels, fixed captions and border, storing MaxX, MaxY and avgMargin. Draw or DrawE
 * then opens that same image and places points using those stored values, so they must follow a
 * frame call whose maxima cover the data. A later frame call replaces the image and drops any
 * earlier points. DrawX labels the Y axis linearly, while DrawEX labels it as powers of ten and
 * adds two grid steps below the zero line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelneRel
{
    /// <summary>
    /// Settings are read only at draw time, so set them before the frame and point calls they
    /// should affect. Scale and LineColor are private and only read, so every chart uses 20 px
    /// steps and black lines.
    /// </summary>
    public class CharUtils
    {
        /// <summary>
        /// Multi_X轴放大倍数
        /// </summary>
        public int Multi_X { get; set; } = 10;
        /// <summary>
        /// Multi_Y轴放大倍数
        /// </summary>
        public int Multi_Y { get; set; } = 50;
        /// <summary>
        /// MaxX 水平轴最大值
        /// </summary>
        public int MaxX { get; set; } = 0;
        /// <summary>
        /// MaxY 垂直轴最大值
        /// </summary>
        public int MaxY { get; set; } = 0;
        /// <summary>
        /// Y25坐标轴25mm
        /// </summary>
        public int Y25 { get; set; } = 0;
        /// <summary>
        /// Margin 坐标轴距离图片周边距离
        /// </summary>
        public int Margin { get; set; } = 120;
        /// <summary>
        /// MarginRight 坐标轴距离图片右侧的距离
        /// </summary>
        public int MarginRight { get; set; } = 80;
        /// <summary>
        /// Scale 水平轴、垂直轴刻度大小
        /// </summary>
        private int Scale { get; set; } = 20;
        /// <summary>
        /// 点的尺寸
        /// </summary>
        public int PointSize { get; set; } = 3;
        /// <summary>
        /// 线的尺寸
        /// </summary>
        public int LineSize { get; set; } = 1;
        /// <summary>
        /// 是否显示坐标轴刻度显示
        /// </summary>
        public bool IsShowScale { get; set; } = true;
        /// <summary>
        /// 是否显示绘图区域网格线
        /// </summary>
        public bool IsShowGrid { get; set; } = true;
        /// <summary>
        /// 是否显示点的标题
        /// </summary>
        public bool IsShowTitle { get; set; } = false;
        /// <summary>
        /// 边框线颜色
        /// </summary>
        public Color BorderColor { get; set; } = Color.Black;
        /// <summary>
        /// 背景色
        /// </summary>
        public Brush BackColor { get; set; } = Brushes.White;
        /// <summary>
        /// 网格线颜色
        /// </summary>
        public Color GridColor { get; set; } = Color.DarkCyan;
        /// <summary>
        /// 刻度字符颜色
        /// </summary>
        public Brush ScaleColor { get; set; } = Brushes.Red;
        /// <summary>
        /// 点的标题颜色（点的坐标值中间的颜色）
        /// </summary>
        public Brush TitleColor { get; set; } = Brushes.Black;
        /// <summary>
        /// 点的颜色
        /// </summary>
        public Brush PointColor { get; set; } = Brushes.Black;
        /// <summary>
        /// 线的颜色
        /// </summary>
        private Color LineColor { get; set; } = Color.Black;
        /// <summary>
        /// 线的类型
        /// </summary>
        /// <value>Line、Curve.</value>
        public ELineType LineType { get; set; } = ELineType.Curve;
        /// <summary>
        /// 线的种类
        /// </summary>
        public enum ELineType
        {
            /// <summary>
            /// Draw and DrawE call DrawLines for Line and DrawCurve for Curve; any other value cast
            /// to this enum draws dots with no connecting line.
            /// </summary>
            Line = 1,
            Curve = 2
        }
        /// <summary>
        /// 图表标题
        /// </summary>
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// Stays null until DrawX or DrawEX creates it; Draw and DrawE then paint onto this same
        /// bitmap.
        /// </summary>
        public Bitmap image;
        /// <summary>
        /// Half of Margin, rounded down (60 for the default 120). The plot box's left and top edges
        /// sit this far in, and every point and label offset starts from it.
        /// </summary>
        public int avgMargin;
        /// <summary>
        /// 计算坐标
        /// </summary>
        /// <returns>The x.</returns>
        /// <param name="max_X">水平坐标最大值</param>
        /// <param name="max_Y">垂直坐标最大值</param>
        public bool DrawX(float max_X, float max_Y)
        {
            // The maximum is rounded up to a whole unit before scaling, so 32.4 with Multi_X 10
            // gives 330 px. A maximum of 0 still ends up as one Scale step (20 px) after the
            // padding below.
            MaxX = (int)Math.Ceiling(max_X) * Multi_X;
            MaxY = (int)Math.Ceiling(max_Y) * Multi_Y;
            // Rounds the axis up to a whole Scale step and pads it by one more. With Scale 20:
            // 330 % 20 = 10, so 330 + (20 - 10) + 20 = 360; 300 % 20 = 0, so 300 + 20 = 320.
            if (MaxX % Scale != 0)
            {
                MaxX = MaxX + Scale - MaxX % Scale + Scale;
            }
            else
            {
                MaxX = MaxX + Scale;
            }
            if (MaxY % Scale != 0)
            {
                MaxY = MaxY + Scale - MaxY % Scale + Scale;
            }
            else
            {
                MaxY = MaxY + Scale;
            }
            avgMargin = (int)Math.Floor(Convert.ToDecimal(Margin) / 2);
            // This is the pixel row of data Y = 2.5 under the same mapping Draw uses. With MaxY
            // 280, Multi_Y 50 and avgMargin 60 it is 280 - 125 + 60 = 215.
            Y25 = MaxY - (int)(2.5 * Multi_Y) + avgMargin;
            // The box spans avgMargin to MaxX + avgMargin, leaving avgMargin + MarginRight on the
            // right for captions. The height leaves avgMargin above and below the box.
            int width = MaxX + Margin + MarginRight;
            int height = MaxY + Margin;

            image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            // The fill with BackColor below covers this clear, so BackColor decides the
            // background.
            g.Clear(Color.White);

            Font scaleFont = new Font("微软雅黑", 9, FontStyle.Regular);
            // Both gradient colours are GridColor, so this brush paints one solid colour.
            LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), GridColor, GridColor, 0, true);

            g.FillRectangle(BackColor, 0, 0, width, height);
            // After the padding, MaxX and MaxY are multiples of Scale, so these divisions are
            // exact: 360 / 20 gives 18 columns.
            int numGridX = (Int32)Math.Floor(Convert.ToDecimal(MaxX) / Scale);
            int numGridY = (Int32)Math.Floor(Convert.ToDecimal(MaxY) / Scale);

            if (IsShowGrid)
            {
                Pen PenGridColor = new Pen(brush, 1);
                // Columns run from 0 to numGridX - 1, and the border rectangle supplies the right
                // edge. Even columns extend 5 px below the box as ticks, matching the X labels
                // drawn at even indexes.
                for (int i = 0; i < numGridX; i++)
                {
                    if (i % 2 == 0)
                    {
                        g.DrawLine(PenGridColor, avgMargin + Scale * i, avgMargin, avgMargin + Scale * i, MaxY + avgMargin + 5);
                    }
                    else
                    {
                        g.DrawLine(PenGridColor, avgMargin + Scale * i, avgMargin, avgMargin + Scale * i, MaxY + avgMargin);
                    }
                }
                // Rows are drawn top to bottom at avgMargin + Scale * n; the zero line at n =
                // numGridY is left to the border.
                for (int n = 0; n < numGridY; n++)
                {
                    if ((numGridY - n) % 2 != 0)
                    {
                        g.DrawLine(PenGridColor, avgMargin, avgMargin + Scale * n, MaxX + avgMargin, avgMargin + Scale * n);
                    }
                    else
                    {
                        // Rows an even number of steps above the zero line stick 5 px out to the
                        // left of the box as Y tick marks, beside the Y labels.
                        g.DrawLine(PenGridColor, avgMargin - 5, avgMargin + Scale * n, MaxX + avgMargin, avgMargin + Scale * n);
                    }
                }
            }
            if (IsShowScale)
            {
                List<int> scaleXLst = new List<int>();
                // Holds every grid position from 0 to MaxX inclusive, one more entry than
                // numGridX.
                for (int i = 0; i < numGridX + 1; i++)
                {
                    scaleXLst.Add(Scale * i);
                }
                int index = 0;
                foreach (var sx in scaleXLst)
                {
                    if (index % 2 == 0)
                    {
                        // Every second position is labelled in data units using integer division,
                        // so position 40 with Multi_X 10 reads 4. The 5 px left shift roughly
                        // centres the text under its tick.
                        g.DrawString((sx / Multi_X).ToString(), scaleFont, ScaleColor, (float)(sx + avgMargin - 5), (float)(MaxY + avgMargin + 5));
                    }
                    index++;
                }
                // scaleXLst.Max() equals MaxX, so the axis caption and the fixed caption lines
                // stack 20 px apart just right of the box.
                g.DrawString("透照厚度（T）mm", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin + 15), (float)(MaxY + avgMargin + 5));
                g.DrawString("1分钟D-T图", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin + 15),  (float)(avgMargin + 5));
                g.DrawString("设备型号：XXG-2505", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin + 15),  (float)(avgMargin + 25));
                g.DrawString("设备编号：J-0145", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin + 15),  (float)(avgMargin + 45));
                g.DrawString("曝光时间：1分钟", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin + 15),  (float)(avgMargin + 65));

                List<int> scaleYlst = new List<int>();
                for (int i = 0; i < numGridY + 1; i++)
                {
                    scaleYlst.Add(Scale * i);
                }
                int index1 = 0;
                foreach (var sy in scaleYlst)
                {
                    if (index1 % 2 == 0)
                    {
                        // Labels show data units to one decimal, so position 40 with Multi_Y 50
                        // reads 0.8. Each sits at MaxY - sy + avgMargin, the row Draw uses for
                        // that value, raised 10 px to centre the text.
                        double dZ= Math.Round((double)sy/(double)Multi_Y,1);
                        g.DrawString(dZ.ToString(), scaleFont, ScaleColor, (float)(avgMargin - 25), (float)(MaxY - sy + avgMargin - 10));
                    }
                    index1++;
                }
                Pen PenEx25Axis = new Pen(brush, 1);
                // Marks the Y25 row with a short line in the left margin. It is drawn inside the
                // IsShowScale block, so it disappears along with the labels.
                g.DrawLine(PenEx25Axis, 5, Y25, 25, Y25);
                g.DrawString("底片黑度（D）", scaleFont, ScaleColor, (float)(avgMargin - 25), (float)(avgMargin - 25));
            }
            // Drawn last, so it lies over the grid ends and closes the right and bottom edges.
            g.DrawRectangle(new Pen(BorderColor), avgMargin, avgMargin, MaxX, MaxY);
            g.Dispose();
            // Always returns true.
            return true;
        }
        /// <summary>
        /// 曝光曲线图
        /// </summary>
        /// <returns><c>true</c>, if e xwas drawn, <c>false</c> otherwise.</returns>
        /// <param name="max_X">Max x.</param>
        /// <param name="max_Y">Max y.</param>
        public bool DrawEX(float max_X, float max_Y)
        {
            // Uses the same rounding and padding as DrawX. No Y25 is computed here, so Y25 keeps
            // whatever an earlier DrawX call set.
            MaxX = (int)Math.Ceiling(max_X) * Multi_X;
            MaxY = (int)Math.Ceiling(max_Y) * Multi_Y;
            if (MaxX % Scale != 0)
            {
                MaxX = MaxX + Scale - MaxX % Scale + Scale;
            }
            else
            {
                MaxX = MaxX + Scale;
            }
            if (MaxY % Scale != 0)
            {
                MaxY = MaxY + Scale - MaxY % Scale + Scale;
            }
            else
            {
                MaxY = MaxY + Scale;
            }
            avgMargin = (int)Math.Floor(Convert.ToDecimal(Margin) / 2);
            int width = MaxX + Margin + MarginRight;
            // The image and the box are 2 * Scale (40 px) taller than in DrawX, which leaves a
            // band below the zero line at MaxY + avgMargin.
            int height = MaxY + Margin + Scale * 2;

            image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.Clear(Color.White);

            Font scaleFont = new Font("微软雅黑", 9, FontStyle.Regular);
            LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), GridColor, GridColor, 0, true);

            g.FillRectangle(BackColor, 0, 0, width, height);
            int numGridX = (Int32)Math.Floor(Convert.ToDecimal(MaxX) / Scale);
            int numGridY = (Int32)Math.Floor(Convert.ToDecimal(MaxY) / Scale);

            if (IsShowGrid)
            {
                Pen PenGridColor = new Pen(brush, 1);
                for (int i = 0; i < numGridX; i++)
                {
                    if (i % 2 == 0)
                    {
                        // Columns extend through the extra band, and even ones again stick 5 px
                        // below it as ticks.
                        g.DrawLine(PenGridColor, avgMargin + Scale * i, avgMargin, avgMargin + Scale * i, MaxY + Scale* 2+avgMargin + 5);
                    }
                    else
                    {
                        g.DrawLine(PenGridColor, avgMargin + Scale * i, avgMargin, avgMargin + Scale * i, MaxY + Scale * 2 + avgMargin);
                    }
                }
                // Runs up to n = numGridY + 2, so rows cover the band and the last one lies on the
                // bottom border. Past numGridY the C# remainder is negative or zero, but the zero
                // test still alternates.
                for (int n = 0; n < numGridY+3; n++)
                {
                    // Rows are counted from the top but labelled from the zero line, so the
                    // tick goes where numGridY - n is even, lining it up with the labelled rows.
                    if ((numGridY - n) % 2 == 0)
                    {
                        g.DrawLine(PenGridColor, avgMargin - 5, avgMargin + Scale * n, MaxX + avgMargin, avgMargin + Scale * n);
                    }
                    else
                    {
                        g.DrawLine(PenGridColor, avgMargin, avgMargin + Scale * n, MaxX + avgMargin, avgMargin + Scale * n);
                    }
                }
            }
            if (IsShowScale)
            {
                List<int> scaleXLst = new List<int>();
               
                for (int i = 0; i < numGridX + 1; i++)
                {
                    scaleXLst.Add(Scale * i);
                }
                int index = 0;
                foreach (var sx in scaleXLst)
                {
                    if (index % 2 == 0)
                    {
                        // Unlike DrawX, these labels are not shifted left, and they sit below the
                        // band rather than below the zero line.
                        g.DrawString((sx / Multi_X).ToString(), scaleFont, ScaleColor, (float)(sx + avgMargin), (float)(MaxY + avgMargin+Scale*2+ 5));
                    }
                    index++;
                }
                g.DrawString("透照厚度（T）mm", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin+20), (float)(MaxY + avgMargin + Scale * 2+5));

                g.DrawString("曝光曲线图", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin+10), (float)(avgMargin + 5));
                g.DrawString("设备型号：XXG-2505", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin+10), (float)(avgMargin + 25));
                g.DrawString("设备编号：J-0145", scaleFont, ScaleColor, (float)(scaleXLst.Max() + avgMargin+10), (float)(avgMargin + 45));

                List<int> scaleYlst = new List<int>();
                // Starts two steps below zero so the band gets labels. index1 is 0 at sy = -40, so
                // the labelled positions are -40, 0, 40 and so on.
                for (int i = -2; i < numGridY + 1; i++)
                {
                    scaleYlst.Add(Scale * i);
                }
                int index1 = 0;
                foreach (var sy in scaleYlst)
                {
                    if (index1 % 2 == 0)
                    {
                        // Each label is 10 raised to the row's linear value. So -40 gives 10^-0.8
                        // ≈ 0.16, shown as 0.2; 0 gives 1; and 40 gives 10^0.8 ≈ 6.31, shown as
                        // 6.3. A point plotted with Y = y therefore sits beside the label 10^y.
                        float dy = (float)sy/(float)Multi_Y;
                        string z = Math.Round( Math.Pow(10, dy), 1).ToString();
                        // Placed 15 px further left than in DrawX, giving room for wider values
                        // such as 0.2 and 6.3.
                        g.DrawString(z, scaleFont, ScaleColor, (float)(avgMargin - 40), (float)(MaxY - sy + avgMargin - 10));
                    }
                    index1++;
                }
                g.DrawString("曝光时间（min）", scaleFont, ScaleColor, (float)(avgMargin - 25), (float)(avgMargin - 25));
            }
            // The border's height includes the 40 px band, so it encloses the rows drawn above.
            g.DrawRectangle(new Pen(BorderColor), avgMargin, avgMargin, MaxX, MaxY+ Scale * 2);
            g.Dispose();
            return true;
        }
        /// <summary>
        /// 绘制点和线
        /// </summary>
        /// <returns><c>true</c>, if was drawn, <c>false</c> otherwise.</returns>
        /// <param name="Point_X">点的 X坐标集合</param>
        /// <param name="Point_Y">点的 Y坐标集合</param>
        public bool Draw(List<float> Point_X, List<float> Point_Y)
        {
            // Draws on top of the image from the last frame call, so repeated calls add more
            // series to one chart, all in LineColor.
            Graphics g = Graphics.FromImage(image);
            List<PointF> points = new List<PointF>();
            // Points are plotted only when both lists are non-empty and equal in length. Otherwise
            // points stays empty, the line and label checks below fail, and only the title can be
            // drawn.
            if (Point_X.Count == Point_Y.Count && Point_X.Count != 0)
            {
                for (int i = 0; i < Point_X.Count; i++)
                {
                    PointF p = new PointF();
                    // Maps data to pixels with Y flipped so larger values sit higher. With MaxY
                    // 280 and avgMargin 60, (12, 2) maps to (180, 280 - 100 + 60 = 240).
                    p.X = Point_X[i] * Multi_X + avgMargin;
                    p.Y = MaxY - Point_Y[i] * Multi_Y + avgMargin;
                    // PointSize / 2 is integer division, so a 3 px dot starts 1 px up and left of
                    // its point.
                    g.FillEllipse(PointColor, p.X - PointSize / 2, p.Y - PointSize / 2, PointSize, PointSize);
                    points.Add(p);
                }
            }
            // A single point gets a dot but no line, since both line types need at least two
            // points.
            if (LineType == ELineType.Line && points.Count > 1)
            {
                g.DrawLines(new Pen(LineColor, LineSize), points.ToArray());
            }
            if (LineType == ELineType.Curve && points.Count > 1)
            {
                // DrawCurve fits a cardinal spline through every point, so between points the
                // curve can swing past the data range.
                g.DrawCurve(new Pen(LineColor, LineSize), points.ToArray());
            }
            if (Point_X.Count == Point_Y.Count && Point_X.Count != 0)
            {
                if (IsShowTitle)
                {
                    for (int i = 0; i < Point_X.Count; i++)
                    {
                        Font pointFont = new Font("微软雅黑", 7, FontStyle.Bold);
                        // Each label's top-left corner sits on its point, so the text falls below
                        // and right of the dot. The numbers use float ToString, so their format
                        // follows the current culture.
                        g.DrawString("(" + Point_X[i].ToString() + "," + Point_Y[i].ToString() + ")", pointFont, TitleColor, points[i].X, points[i].Y);
                    }
                }
            }
            if (!string.IsNullOrEmpty(Title))
            {
                Font titleFont = new Font("微软雅黑", 7, FontStyle.Bold);
                // Centred over the plot box, just above the axis caption at avgMargin - 25.
                SizeF titleSize = g.MeasureString(Title, titleFont);
                g.DrawString(Title, titleFont, TitleColor, avgMargin + (MaxX - titleSize.Width) / 2, avgMargin - 25 - titleSize.Height);
            }
            g.Dispose();
            // Always returns true.
            return true;
        }
        /// <summary>
        /// 绘制点和线
        /// </summary>
        /// <returns><c>true</c>, if was drawn, <c>false</c> otherwise.</returns>
        /// <param name="Point_X">点的 X坐标集合</param>
        /// <param name="Point_Y">点的 Y坐标集合</param>
        public bool DrawE(List<float> Point_X, List<float> Point_Y)
        {
            // Follows the same steps as Draw. On a DrawEX frame, negative Y values land in the
            // band, reaching the bottom edge at -0.8 with the default settings.
            Graphics g = Graphics.FromImage(image);
            List<PointF> points = new List<PointF>();
            if (Point_X.Count == Point_Y.Count && Point_X.Count != 0)
            {
                for (int i = 0; i < Point_X.Count; i++)
                {
                    PointF p = new PointF();
                    p.X = Point_X[i] * Multi_X + avgMargin;
                    // Uses the same mapping as Draw. This does not add the band's height, so y = 0
                    // sits on the zero line, not on the bottom border.
                    p.Y = MaxY - Point_Y[i] * Multi_Y + avgMargin;
                    g.FillEllipse(PointColor, p.X - PointSize / 2, p.Y - PointSize / 2, PointSize, PointSize);
                    points.Add(p);
                }
            }
            if (LineType == ELineType.Line && points.Count > 1)
            {
                g.DrawLines(new Pen(LineColor, LineSize), points.ToArray());
            }
            if (LineType == ELineType.Curve && points.Count > 1)
            {
                g.DrawCurve(new Pen(LineColor, LineSize), points.ToArray());
            }
            if (Point_X.Count == Point_Y.Count && Point_X.Count != 0)
            {
                if (IsShowTitle)
                {
                    for (int i = 0; i < Point_X.Count; i++)
                    {
                        Font pointFont = new Font("微软雅黑", 7, FontStyle.Bold);
                        g.DrawString("(" + Point_X[i].ToString() + "," + Point_Y[i].ToString() + ")", pointFont, TitleColor, points[i].X, points[i].Y);
                    }
                }
            }
            if (!string.IsNullOrEmpty(Title))
            {
                Font titleFont = new Font("微软雅黑", 7, FontStyle.Bold);
                // Centred over the plot box, just above the axis caption at avgMargin - 25.
                SizeF titleSize = g.MeasureString(Title, titleFont);
                g.DrawString(Title, titleFont, TitleColor, avgMargin + (MaxX - titleSize.Width) / 2, avgMargin - 25 - titleSize.Height);
            }
            g.Dispose();
            // Always returns true.
            return true;
        }
    }
}
