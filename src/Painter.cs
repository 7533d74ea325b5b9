/*
 * Draws a fixed vessel outline and a rotatable wind arrow into a PictureBox. drawvessel and
 * drawwind build polygon points around the centre of the box, drawwind turns them with
 * rotate_point, and both pass them to tracer, which fills and outlines the polygon and then draws
 * one thick line. tracer either starts a fresh bitmap or, with keepvessel set, paints over the
 * box's current image. So calling drawvessel first and then drawwind with keepvessel true puts the
 * arrow over the hull. Exceptions raised inside drawvessel or drawwind are shown in a message box.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PreciseWind
{
    internal class Painter
    {
        #region Vessel grafical representation
        /// <summary>
        /// The hull is a seven-point polygon centred on the box. With height 130 and width 30,
        /// integer division puts the bow at cy-65, the shoulders at cx±10, cy-43 and cx±15, cy-21,
        /// and the square stern corners at cx±15, cy+65.
        /// </summary>
        public static void drawvessel(PictureBox pbx)
        {
            int cx = pbx.Width / 2;
            int cy = pbx.Height / 2;
            // tamanho da embarcação.
            int height = 130;
            int width = 30;
            // constantes da embarcação
            Point curvePt0 = new Point(cx, cy - height / 2);
            Point curvePt1 = new Point(cx + width / 3, cy - height / 3);
            Point curvePt2 = new Point(cx + width / 2, cy - height / 6);
            Point curvePt3 = new Point(cx + width / 2, cy + height / 2);
            Point curvePt4 = new Point(cx - width / 2, cy + height / 2);
            Point curvePt5 = new Point(cx - width / 2, cy - height / 6);
            Point curvePt6 = new Point(cx - width / 3, cy - height / 3);

            Point[] curvePts = { curvePt0, curvePt1, curvePt2, curvePt3, curvePt4, curvePt5, curvePt6 };
            Point tracer1 = new Point(500 * cx, 500 * cy - cy);
            Point tracer2 = new Point(500 * cx, 500 * cy - (cy - 50));
            Point[] tracerpts = { tracer1, tracer2 };
            try
            {
                //marca de proa
                String chkimg = AppDomain.CurrentDomain.BaseDirectory + "\\BoreasStamp6.png";
                // keepvessel is false, so each call replaces the picture with a new bitmap that
                // holds only the hull.
                tracer(pbx, curvePts, tracerpts, chkimg, Color.Red, Color.DarkOrange, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Wind vector grafical representation
        /// <summary>
        /// radang is in radians and is applied by rotate_point, which turns clockwise on screen;
        /// scale sets the arrow size through finscale.
        /// </summary>
        public static void drawwind(
            double radang, Color col1, Color col2, PictureBox pbx, bool keepvessel, double scale = 1.0)
        {
            int cx = pbx.Width / 2;
            int cy = pbx.Height / 2;
            // With scale 1.0, finscale is 50. Before rotation, the tip sits 85 pixels above
            // centre, and the two barbs sit 50 pixels to each side and 45 pixels below, with the
            // notch at the centre.
            int finscale = (int)(scale * 50);
            Point curvePt0 = new Point(cx, cy);
            Point curvePt1 = new Point(cx - finscale, (int)(cy + 0.9 * finscale));
            Point curvePt2 = new Point(cx, cy - (int)(1.7 * finscale));
            Point curvePt3 = new Point(cx + finscale, (int)(cy + 0.9 * finscale));
            Point[] curvePts = { curvePt0, curvePt1, curvePt2, curvePt3 };
            // The line runs down the centre column from the top edge to 50 pixels below it, so
            // after rotation it marks the arrow's direction at the rim of the box.
            Point tracer1 = new Point(cx, cy - cy);
            Point tracer2 = new Point(cx, cy - (cy - 50));
            Point[] tracerpts = { tracer1, tracer2 };
            try
            {
                for (int i = 0; i < curvePts.Length; i++)
                {
                    curvePts[i] = rotate_point(cx, cy, radang, curvePts[i]);
                }

                for (int i = 0; i < tracerpts.Length; i++)
                {
                    tracerpts[i] = rotate_point(cx, cy, radang, tracerpts[i]);
                }
                //boreas stamp
                String chkimg = AppDomain.CurrentDomain.BaseDirectory + "\\BoreasStamp7.png";
                // With keepvessel true the arrow goes onto the box's current image. If the box has
                // no image yet, Graphics.FromImage fails and the catch below shows the message.
                tracer(pbx, curvePts, tracerpts, chkimg, col1, col2, keepvessel);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region plotting
        /// <summary>
        /// Rotates p about (cx, cy) by radangle with the standard rotation matrix; because screen Y
        /// grows downward, a positive angle turns clockwise. Example: centre (100,100), angle π/2
        /// and p (100,50) give the offset (0,-50), then xnew 50 and ynew 0, so the result is
        /// (150,100). The int casts truncate toward zero.
        /// </summary>
        private static Point rotate_point(
            int cx, int cy, double radangle, Point p)
        {
            double s = Math.Sin(radangle);
            double c = Math.Cos(radangle);

            p.X -= cx;
            p.Y -= cy;

            double xnew = p.X * c - p.Y * s;
            double ynew = p.X * s + p.Y * c;

            p.X = (int)(xnew + cx);
            p.Y = (int)(ynew + cy);
            return p;
        }
        public static void tracer(
            PictureBox pbx, Point[] curvePts, Point[] tracer, String imgpath, Color outercol, Color innercol, bool keepvessel)
        {
            //create image
            Bitmap bitmap;
            // The cast needs the current image to be a Bitmap; that same bitmap is drawn on and
            // then assigned back.
            if (keepvessel)
            {
                bitmap = (Bitmap)pbx.Image;
            }
            else
            {
                bitmap = new Bitmap(pbx.Width, pbx.Height);
            }
            // The fill runs before the outline so the 2-pixel border stays visible over it; the
            // pen is then widened to 4 for the line between the two tracer points.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                Pen curvePen = new Pen(outercol);
                curvePen.Width = 2;
                SolidBrush myBrush = new SolidBrush(innercol);
                g.FillPolygon(myBrush, curvePts);
                g.DrawPolygon(curvePen, curvePts);
                curvePen.Width = 4;
                g.DrawLine(curvePen, tracer[0].X, tracer[0].Y, tracer[1].X, tracer[1].Y);
                curvePen.Dispose();
                myBrush.Dispose();
            }
            // Assigning the image makes the box show the new drawing.
            pbx.Image = bitmap;
        }
        #endregion
    }
}
