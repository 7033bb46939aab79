/*
 * Maps a scalar to a color by linear interpolation between six fixed color stops spaced evenly
 * over 0 to 1. The same mapping is baked into a 32-entry RGBA strip in texPixels.
 */
using System;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Graphics3D
{
    public class Palette
    {
        double vmax, vmin;
        double[] points;
        Point3D[] colors;
        public byte[] texPixels;

        public int texSize = 32;

        public Palette()
        {
            vmin = 0;
            vmax = 1;

            points = new double[6];
            points[0] = 0.0;
            points[1] = 0.2;
            points[2] = 0.4;
            points[3] = 0.6;
            points[4] = 0.8;
            points[5] = 1.0;


            colors = new Point3D[6];
            colors[0] = new Point3D();
            colors[0].SetColor(1.0, 0.3, 1.0);

            colors[1] = new Point3D();
            colors[1].SetColor(0.3, 0.3, 1);

            colors[2] = new Point3D();
            colors[2].SetColor(0.3, 1, 1);

            colors[3] = new Point3D();
            colors[3].SetColor(0.3, 1, 0.3);

            colors[4] = new Point3D();
            colors[4].SetColor(1, 1, 0.3);

            colors[5] = new Point3D();
            colors[5].SetColor(0.8, 0.3, 0.3);
            

            // Uses four bytes per entry, 128 in all. Entry i samples the value i/31, so entry 0 is
            // the first stop and entry 31 is essentially the last; alpha is always 255.
            texPixels = new byte[texSize*4];

            double valueStep = (vmax - vmin) / (texSize - 1);
            for (int i = 0; i < texSize; i++)
            {
                double value = vmin + i * valueStep;
                Point3D color = GetColor(value);
                byte red = Convert.ToByte(255 * color.X);
                byte green = Convert.ToByte(255 * color.Y);
                byte blue = Convert.ToByte(255 * color.Z);
                texPixels[4 * i + 0] = red;
                texPixels[4 * i + 1] = green;
                texPixels[4 * i + 2] = blue;
                texPixels[4 * i + 3] = 255;
            }

			
		}

		public Point3D GetColor(double val)
		{
			Point3D gc = new Point3D();
			if(val < vmin) val = vmin;
			if(val > vmax) val = vmax;
			int i = 0;
			while(val > points[i]) i++;
			if(i == 0) i++;
            double w = (val - points[i - 1]) / (points[i] - points[i - 1]);

            gc = Utilities.LinearSum(1 - w, w, colors[i - 1], colors[i]);
			return gc;

		}
	}
}
