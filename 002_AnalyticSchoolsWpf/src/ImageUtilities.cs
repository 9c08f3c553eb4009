/*
 * Bitmap helpers for chroma-key compositing. RemoveBackground clears alpha on green- or
 * blue-dominant pixels, and ChangeBackground draws that result over a background.
 * StretchImageCoordinates computes a cover rectangle, which fills the canvas and may crop.
 * ShrinkToFitImageCoordinates computes a contain rectangle, which fits inside the canvas and may
 * leave margins. ChangeBackground and ChangeAspectRatio crop through the cover rectangle, and
 * ShrinkToFit uses the contain size. Each Bitmap-returning method draws into a new bitmap.
 */
using System;

using System.Linq;
using System.Drawing;

using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace Analytic.Schools.Wpf
{
    public class ImageUtilities
    {
        public static Bitmap RemoveBackground(System.Drawing.Image input, BackgroundRemovalAlgorithm algorithm)
        {
            switch ( algorithm )
            {
                case BackgroundRemovalAlgorithm.Greenscreen:
                    return RunGreenscreenBackgroundRemoval(input);
                case BackgroundRemovalAlgorithm.Bluescreen:
                    return RunBluescreenBackgroundRemoval(input);
                default:
                    // Any other algorithm value returns an unmodified copy of the input.
                    return new Bitmap(input);
            }
        }

        private static Bitmap RunGreenscreenBackgroundRemoval(System.Drawing.Image input)
        {
            // Redrawing into 32bpp ARGB gives every pixel four bytes including alpha, whatever
            // format the input had.
            var image = new Bitmap(input.Width, input.Height, PixelFormat.Format32bppArgb);
            using ( var gr = Graphics.FromImage(image) )
            {
                gr.DrawImage(input, new Rectangle(0, 0, image.Width, image.Height));
            }
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            // At 32 bits per pixel the stride is width times 4, so rgba.Length / 4 is the pixel
            // count.
            var size = Math.Abs(data.Stride) * image.Height;
            var rgba = new byte[size];
            Marshal.Copy(data.Scan0, rgba, 0, size);
            // Each projection captures its own index, so the parallel ForAll writes only that
            // pixel's alpha byte and no two threads touch the same byte. The in-memory byte order
            // is B,G,R,A. The test uses only G and the max-min spread, so the labels on the outer
            // bytes do not change the result.
            Enumerable.Range(0, rgba.Length / 4).Select(x => new { R = rgba[x * 4 + 0], G = rgba[x * 4 + 1], B = rgba[x * 4 + 2], A = rgba[x * 4 + 3],
                MakeTransparent = new Action(() => rgba[x * 4 + 3] = 0) }).AsParallel().ForAll(p =>
                {
                    var max = Math.Max(Math.Max(p.R, p.G), p.B);
                    var min = Math.Min(Math.Min(p.R, p.G), p.B);

                    // Examples: (40,200,60) has max 200, min 40 and spread 160, so it is cleared.
                    // (205,200,50) has G within 5 of the max and spread 155, so it is cleared.
                    // Grey (120,122,118) has spread 4 and is kept.
                    if (p.G != min && (p.G == max || max - p.G < 7) && max - min > 30)
                        p.MakeTransparent();
                });

            // Pixels must be copied back before UnlockBits, or the alpha changes never reach the
            // bitmap.
            Marshal.Copy(rgba, 0, data.Scan0, size);
            image.UnlockBits(data);
            return image;
        }
         private static Bitmap RunBluescreenBackgroundRemoval(System.Drawing.Image input)
        {
            var image = new Bitmap(input.Width, input.Height, PixelFormat.Format32bppArgb);
            using ( var gr = Graphics.FromImage(image) )
            {
                gr.DrawImage(input, new Rectangle(0, 0, image.Width, image.Height));
            }
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            var size = Math.Abs(data.Stride) * image.Height;
            var rgba = new byte[size];
            Marshal.Copy(data.Scan0, rgba, 0, size);
            // Here byte 2 is read as R and byte 0 as B, which matches the B,G,R,A order. That
            // matters because the test below depends on blue.
            Enumerable.Range(0, rgba.Length / 4).Select(x => new { R = rgba[x * 4 + 2], G = rgba[x * 4 + 1], B = rgba[x * 4 + 0], A = rgba[x * 4 + 3],
                MakeTransparent = new Action(() => rgba[x * 4 + 3] = 0) }).AsParallel().ForAll(p =>
                {
                    var max = Math.Max(Math.Max(p.R, p.G), p.B);
                    var min = Math.Min(Math.Min(p.R, p.G), p.B);

                    // Example: (30,60,220) has blue as the max and spread 190, so its alpha is set
                    // to 0.
                    if (p.B != min && (p.B == max || max - p.B < 7) && max - min > 30)
                        p.MakeTransparent();
                });

            Marshal.Copy(rgba, 0, data.Scan0, size);
            image.UnlockBits(data);
            return image;
        }
        public static Bitmap ChangeBackground(System.Drawing.Image input, Image background)
        {
            var stretchRect = StretchImageCoordinates(background.Width, background.Height, input.Width, input.Height);
            var final = new Bitmap(input.Width, input.Height, PixelFormat.Format32bppArgb);
            using ( var gr = Graphics.FromImage(final) )
            {
                gr.DrawImage(background, stretchRect);
                // The input is drawn second, so its transparent pixels from RemoveBackground let
                // the background show through.
                gr.DrawImage(input, new Point(0, 0));
            }
            return final;
        }

        /// <summary>
        /// Example: a 1000x500 image on an 800x600 canvas gives scales 1.25 and 0.833, so scale =
        /// 1.2. The target is 1200x600 at (-200, 0), which fills the canvas and crops the sides.
        /// </summary>
        public static RectangleF StretchImageCoordinates(int width, int height, int canvasWidth, int canvasHeight)
        {
            double xScale = (double)width / (double)canvasWidth;
            double yScale = (double)height / (double)canvasHeight;
            double scale = (xScale > yScale ? 1/yScale : 1/xScale);
            var targetWidth = (float)scale * width;
            // The difference is cast to int, negated and then integer-divided by 2.
            var xOffset = -(int)(targetWidth - canvasWidth) / 2;
            var targetHeight = (float)scale * height;
            var yOffset = -(int)(targetHeight - canvasHeight) / 2;

            return new RectangleF(xOffset, yOffset, targetWidth, targetHeight);
        }

        /// <summary>
        /// Example: 1600x900 into 800x600 gives scale 0.5 and a target of 800x450 at offset (0,
        /// 75).
        /// </summary>
        public static RectangleF ShrinkToFitImageCoordinates(int sourceWidth, int sourceHeight, int canvasWidth, int canvasHeight, bool shrinkOnly = false)
        {
            float xScale = (float)sourceWidth / (float)canvasWidth;
            float yScale = (float)sourceHeight / (float)canvasHeight;
            float scale = (xScale > yScale ? 1/xScale : 1/yScale);

            // With shrinkOnly a small image keeps its size. For 400x300 into 800x600 the scale of
            // 2 is capped to 1, giving offset (200, 150).
            if ( shrinkOnly && scale > 1 )
            {
                scale = 1;
            }

            var targetWidth = scale * sourceWidth;
            var xOffset = (canvasWidth - targetWidth) / 2;

            // The height is truncated to whole pixels, but the width is not.
            float targetHeight = (int)(scale * sourceHeight);
            var yOffset = (canvasHeight - targetHeight) / 2;

            return new RectangleF(xOffset, yOffset, targetWidth, targetHeight);
        }

        public static Bitmap ShrinkToFit(System.Drawing.Image image, int width, int height)
        {
            var shrink = ShrinkToFitImageCoordinates(image.Width, image.Height, width, height, true);
            // The offsets are dropped, so the bitmap is exactly the fitted size.
            var final = new Bitmap((int)shrink.Width, (int)shrink.Height);
            using ( var gr = Graphics.FromImage(final) )
            {
                gr.DrawImage(image, new RectangleF(0, 0, shrink.Width, shrink.Height));
            }
            return final;
        }

        public static Bitmap ChangeAspectRatio(System.Drawing.Image image, ImageAspectRatios ratio)
        {
            var width = image.Width;
            var height = image.Height;
            double ar = (double)image.Width / (double)image.Height;
            // Any other ratio value keeps the image's own ratio, so the size is unchanged.
            switch ( ratio )
            {
                case ImageAspectRatios.OneByOne:
                    ar = 1;
                    break;
                case ImageAspectRatios.SixteenByNine:
                    ar = 16d/9d;
                    break;
                case ImageAspectRatios.FourByThree:
                    ar = 4d/3d;
                    break;
            }

            // Example: a 1000x1000 image at 16:9 has 1000 × 1.78 > 1000, so it becomes 1000x562. A
            // 1920x1080 image at 1:1 becomes 1080x1080.
            if (image.Height * ar > image.Width )
            {
                width = image.Width;
                height = (int)(image.Width / ar);
            }
            else
            {
                height = image.Height;
                width = (int)(image.Height * ar);
            }

            var final = new Bitmap(width, height);
            using ( var gr = Graphics.FromImage(final) )
            {
                // The cover rectangle centres the image and crops the overflow. For the 1000x562
                // case it draws at 1000x1000 with y offset -219.
                var stretchRect = StretchImageCoordinates(image.Width, image.Height, width, height);
                gr.DrawImage(image, stretchRect);
            }
            return final;
        }
    }
}
