/*
 * Parses X,Y pairs from the command line, draws either a "dt" chart or an "exposure" chart with
 * CharUtils, and writes the image as PNG. The axis call runs first with the largest X and Y, and
 * then the point call runs with the full lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using SelneRel;

namespace Example
{
    /// <summary>
    /// Draws one chart from points given on the command line and saves it as PNG.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // At least one X,Y pair is required after the mode and output path; otherwise usage is
            // printed and exit code 2 returned.
            if (args.Length < 3 || (args[0] != "dt" && args[0] != "exposure"))
            {
                Console.Error.WriteLine("usage: Example.exe dt|exposure OUT.png X,Y [X,Y ...]");
                return 2;
            }
            List<float> Point_X = new List<float>();
            List<float> Point_Y = new List<float>();
            foreach (var pair in args.Skip(2))
            {
                // Each pair must be "X,Y" with '.' as decimal point, since parsing uses the
                // invariant culture.
                string[] xy = pair.Split(',');
                Point_X.Add(float.Parse(xy[0], CultureInfo.InvariantCulture));
                Point_Y.Add(float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            CharUtils chart = new CharUtils();
            // The frame is drawn from the maxima before the points, so the chart's scale exists
            // when they are plotted.
            if (args[0] == "dt")
            {
                chart.DrawX(Point_X.Max(), Point_Y.Max());
                chart.Draw(Point_X, Point_Y);
            }
            else
            {
                chart.DrawEX(Point_X.Max(), Point_Y.Max());
                chart.DrawE(Point_X, Point_Y);
            }
            chart.image.Save(args[1], ImageFormat.Png);
            return 0;
        }
    }
}
