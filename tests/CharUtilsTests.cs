/*
 * xUnit tests that draw charts with CharUtils and inspect the resulting chart.image pixels. Each
 * test draws the frame first (DrawX or DrawEX), then usually the points (Draw or DrawE). Results
 * are checked against public fields such as MaxX, MaxY and Multi_X, and against pixel colours.
 * Plotted repeats the data-to-pixel mapping, Around builds a small square around a pixel, and
 * Count tallies pixels of one colour inside it. Point and title brushes get distinct colours so
 * their pixels can be counted apart from the other drawing.
 */
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace SelneRel.Tests
{
    public class CharUtilsTests
    {
        /// <summary>
        /// Shared sample data whose maxima, 30 and 3.9, stay below the 32.1 and 4.1 frame arguments
        /// used with them.
        /// </summary>
        private static readonly List<float> Xs = new List<float> { 5, 10, 20, 30 };
        private static readonly List<float> Ys = new List<float> { 0.8f, 1.5f, 2.6f, 3.9f };

        /// <summary>
        /// 点的像素坐标（与 Draw、DrawE 相同的换算）
        /// </summary>
        private static Point Plotted(CharUtils chart, float x, float y)
        {
            // Y is flipped: y = 0 lands on row MaxY + avgMargin, the bottom of the plot box, and
            // larger y moves up. The int casts truncate, hence the one-pixel slack in Around.
            return new Point((int)(x * chart.Multi_X + chart.avgMargin), (int)(chart.MaxY - y * chart.Multi_Y + chart.avgMargin));
        }

        /// <summary>
        /// 区域内颜色为 color 的像素个数
        /// </summary>
        private static int Count(Bitmap image, Color color, Rectangle area)
        {
            int count = 0;
            // Clipping keeps GetPixel inside the bitmap; an area wholly outside becomes empty and
            // counts 0.
            area.Intersect(Whole(image));
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    // Compared by ARGB, because Color equality also compares names and a GetPixel
                    // result never equals a named colour.
                    if (image.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 以 p 为中心、半径 r 的方形区域
        /// </summary>
        private static Rectangle Around(Point p, int r)
        {
            // Side 2r + 1 keeps p at the centre; r = 1 gives a 3x3 square.
            return new Rectangle(p.X - r, p.Y - r, 2 * r + 1, 2 * r + 1);
        }

        private static Rectangle Whole(Bitmap image)
        {
            return new Rectangle(0, 0, image.Width, image.Height);
        }

        [Fact]
        public void DtChartFramesAndPlotsThePoints()
        {
            CharUtils chart = new CharUtils { PointColor = Brushes.Magenta };
            chart.DrawX(32.1f, 4.1f);
            chart.Draw(Xs, Ys);

            // For a frame of 32.1 by 4.1 the dt chart is 560x400, with MaxX 360, MaxY 280 and Y25
            // 215.
            Assert.Equal(new Size(560, 400), chart.image.Size);
            Assert.Equal(360, chart.MaxX);
            Assert.Equal(280, chart.MaxY);
            Assert.Equal(215, chart.Y25);
            for (int i = 0; i < Xs.Count; i++)
            {
                Assert.NotEqual(0, Count(chart.image, Color.Magenta, Around(Plotted(chart, Xs[i], Ys[i]), 1)));
            }
        }

        [Fact]
        public void ExposureCurvePlotsTimesUnderOneMinuteBelowTheZeroLine()
        {
            CharUtils chart = new CharUtils { PointColor = Brushes.Magenta };
            chart.DrawEX(30, 1.5f);
            chart.DrawE(new List<float> { 5, 15, 25 }, new List<float> { -0.5f, 0.6f, 1.4f });

            Assert.Equal(chart.MaxY + chart.Margin + 2 * 20, chart.image.Height);
            Point p = Plotted(chart, 5, -0.5f);
            // A value below zero must land in the extra 40-pixel band under the zero row, not on
            // or above it.
            Assert.InRange(p.Y, chart.MaxY + chart.avgMargin + 1, chart.MaxY + chart.avgMargin + 2 * 20 - 1);
            Assert.NotEqual(0, Count(chart.image, Color.Magenta, Around(p, 1)));
        }

        [Fact]
        public void AxesArePaddedPastTheData()
        {
            CharUtils chart = new CharUtils();
            chart.DrawX(30, 4);
            Assert.Equal(320, chart.MaxX);
            Assert.Equal(220, chart.MaxY);
            // MaxY follows Multi_Y: at 25 the exposure frame for 4.1 gets 160.
            chart.Multi_Y = 25;
            chart.DrawEX(32.1f, 4.1f);
            Assert.Equal(360, chart.MaxX);
            Assert.Equal(160, chart.MaxY);
        }

        [Fact]
        public void YTicksStandBesideTheLabelledRows()
        {
            CharUtils chart = new CharUtils();
            chart.DrawX(32.1f, 4.1f);
            // Column avgMargin - 3 lies just left of the axis: the dt chart has a tick 40 rows
            // above the bottom but none at 20.
            Assert.Equal(chart.GridColor.ToArgb(), chart.image.GetPixel(chart.avgMargin - 3, chart.avgMargin + chart.MaxY - 40).ToArgb());
            Assert.Equal(Color.White.ToArgb(), chart.image.GetPixel(chart.avgMargin - 3, chart.avgMargin + chart.MaxY - 20).ToArgb());
            chart.DrawEX(30, 1.5f);
            // The exposure chart has its tick on the bottom row itself.
            Assert.Equal(chart.GridColor.ToArgb(), chart.image.GetPixel(chart.avgMargin - 3, chart.avgMargin + chart.MaxY).ToArgb());
            Assert.Equal(Color.White.ToArgb(), chart.image.GetPixel(chart.avgMargin - 3, chart.avgMargin + chart.MaxY - 20).ToArgb());
        }

        [Fact]
        public void GridAndScaleCanBeHidden()
        {
            CharUtils chart = new CharUtils();
            chart.DrawEX(30, 1.5f);
            Assert.NotEqual(0, Count(chart.image, chart.GridColor, Whole(chart.image)));
            Assert.NotEqual(0, Count(chart.image, Color.Red, Whole(chart.image)));

            chart.IsShowGrid = false;
            chart.DrawEX(30, 1.5f);
            // Each frame call must replace the image, or the earlier grid would still be counted.
            Assert.Equal(0, Count(chart.image, chart.GridColor, Whole(chart.image)));

            chart.IsShowGrid = true;
            chart.IsShowScale = false;
            chart.DrawX(30, 1.5f);
            Assert.Equal(0, Count(chart.image, Color.Red, Whole(chart.image)));
        }

        [Theory]
        [InlineData(CharUtils.ELineType.Line)]
        [InlineData(CharUtils.ELineType.Curve)]
        public void LineTypesJoinThePoints(CharUtils.ELineType lineType)
        {
            CharUtils chart = new CharUtils { LineType = lineType, PointColor = Brushes.Magenta };
            chart.DrawX(30, 4);
            chart.Draw(new List<float> { 5, 12 }, new List<float> { 1, 2.4f });

            Point a = Plotted(chart, 5, 1);
            Point b = Plotted(chart, 12, 2.4f);
            // For both line types, the midpoint between two nearby points must be black.
            Assert.NotEqual(0, Count(chart.image, Color.Black, Around(new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2), 1)));
        }

        [Fact]
        public void FewerThanTwoPointsAreNotJoined()
        {
            CharUtils chart = new CharUtils { PointColor = Brushes.Magenta };
            chart.DrawX(32.1f, 4.1f);
            chart.Draw(new List<float> { 10 }, new List<float> { 1.5f });
            Assert.NotEqual(0, Count(chart.image, Color.Magenta, Around(Plotted(chart, 10, 1.5f), 1)));

            chart.DrawEX(32.1f, 4.1f);
            // A copy of the frame taken before DrawE; two X values with one Y value must leave
            // every pixel as it was.
            Bitmap frame = new Bitmap(chart.image);
            chart.DrawE(new List<float> { 10, 20 }, new List<float> { 1.5f });
            for (int x = 0; x < frame.Width; x++)
            {
                for (int y = 0; y < frame.Height; y++)
                {
                    Assert.Equal(frame.GetPixel(x, y), chart.image.GetPixel(x, y));
                }
            }
        }

        [Fact]
        public void PointTitlesStandBesideTheirPoints()
        {
            CharUtils chart = new CharUtils { IsShowTitle = true, TitleColor = Brushes.Lime };
            chart.DrawEX(32.1f, 4.1f);
            chart.DrawE(Xs, Ys);

            Point p = Plotted(chart, Xs[2], Ys[2]);
            // A point's title lies in the 60x15 box to the right of and below it, never in the
            // left margin strip.
            Assert.NotEqual(0, Count(chart.image, Color.Lime, new Rectangle(p.X, p.Y, 60, 15)));
            Assert.Equal(0, Count(chart.image, Color.Lime, new Rectangle(0, 0, chart.avgMargin, chart.image.Height)));
        }

        [Fact]
        public void TitleIsDrawnAboveThePlotBox()
        {
            CharUtils chart = new CharUtils { TitleColor = Brushes.Lime };
            chart.DrawX(32.1f, 4.1f);
            chart.Draw(Xs, Ys);
            // Strip ending 25 pixels above the plot box: empty without a Title, filled once Title
            // is set.
            Rectangle top = new Rectangle(0, 0, chart.image.Width, chart.avgMargin - 25);
            Assert.Equal(0, Count(chart.image, Color.Lime, top));

            chart.Title = "D-T";
            chart.DrawX(32.1f, 4.1f);
            chart.Draw(Xs, Ys);
            Assert.NotEqual(0, Count(chart.image, Color.Lime, top));
        }

        [Fact]
        public void ExposureCurveKeepsMarginRight()
        {
            CharUtils chart = new CharUtils { MarginRight = 160 };
            chart.DrawEX(40, 1.6f);
            // Width is MaxX + Margin + MarginRight, so a custom right margin widens the exposure
            // chart.
            Assert.Equal(chart.MaxX + chart.Margin + 160, chart.image.Width);
        }
    }
}
