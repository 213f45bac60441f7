// Stand-in for GapiDrawNet, the .NET wrapper of the phone's native GapiDraw graphics library,
// which no registry serves. A surface is an array of opaque 32-bit ARGB pixels; every blit clips
// to this surface, stretches by nearest pixel and draws nothing for an empty or inverted rect.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GapiDrawNet
{
    /// <summary>
    /// Keeps a surface as a row-major array of 32-bit ARGB ints, set opaque when loaded or filled,
    /// and sends every Blt, BltFast, AlphaBlt and AlphaBltFast through Draw. Draw walks the
    /// destination pixels clipped to this surface, maps each back by integer scaling to its nearest
    /// source and alpha pixel, and skips those outside the source. BltFast places a copy of
    /// srcRect's size at x, y. Alpha blits scale the opacity by the mean of the alpha pixel's red,
    /// green and blue, and an opacity of 255 or more copies the pixel outright. The create options,
    /// AlphaBltOptions and BltFastFX are ignored.
    /// </summary>
    public class GapiSurface : IDisposable
    {
        private const int Opaque = unchecked((int)0xFF000000);

        internal int[] Pixels;

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// The colour that a BltFast with BltFastOptions.SourceColorKey skips in this surface.
        /// </summary>
        public Color ColorKey { get; set; }

        /// <summary>
        /// Loads a png, jpg or bmp file; throws when it can't be loaded.
        /// </summary>
        public GapiSurface(string fileName, CreateSurfaceOptions options)
        {
            using (Image picture = Image.FromFile(fileName))
            using (Bitmap bitmap = new Bitmap(picture.Width, picture.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(picture, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                }
                this.Create(bitmap.Width, bitmap.Height);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, this.Width, this.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, this.Pixels, 0, this.Pixels.Length);
                bitmap.UnlockBits(data);
            }
            for (int i = 0; i < this.Pixels.Length; i++)
            {
                this.Pixels[i] |= Opaque;
            }
        }

        /// <summary>
        /// A black surface of that size.
        /// </summary>
        public GapiSurface(int width, int height, CreateSurfaceOptions options)
        {
            this.Create(width, height);
            this.FillRect(Color.Black);
        }

        public GapiSurface(GapiSurface source)
        {
            this.Width = source.Width;
            this.Height = source.Height;
            this.Pixels = (int[])source.Pixels.Clone();
        }

        public void FillRect(Color color)
        {
            this.FillRect(new Rectangle(0, 0, this.Width, this.Height), color);
        }

        public void FillRect(Rectangle rect, Color color)
        {
            int pixel = color.ToArgb() | Opaque;
            for (int y = Math.Max(rect.Top, 0); y < Math.Min(rect.Bottom, this.Height); y++)
            {
                for (int x = Math.Max(rect.Left, 0); x < Math.Min(rect.Right, this.Width); x++)
                {
                    this.Pixels[y * this.Width + x] = pixel;
                }
            }
        }

        public void Blt(GDRect dest, GapiSurface src)
        {
            this.Draw(dest, src, Whole(src), null, dest, 0xFF, false);
        }

        public void Blt(GDRect dest, GapiSurface src, GDRect srcRect)
        {
            this.Draw(dest, src, srcRect, null, dest, 0xFF, false);
        }

        public void BltFast(int x, int y, GapiSurface src)
        {
            this.BltFast(x, y, src, Whole(src));
        }

        public void BltFast(int x, int y, GapiSurface src, GDRect srcRect)
        {
            this.Draw(At(x, y, srcRect), src, srcRect, null, srcRect, 0xFF, false);
        }

        public void BltFast(int x, int y, GapiSurface src, GDRect srcRect, BltFastOptions options, ref BltFastFX fx)
        {
            this.Draw(At(x, y, srcRect), src, srcRect, null, srcRect, 0xFF, options == BltFastOptions.SourceColorKey);
        }

        /// <summary>
        /// Stretches srcRect of src and alphaRect of alpha into dest. Each pixel is blended by the
        /// alpha surface's brightness there (white opaque, black clear) times fx.Opacity / 255.
        /// </summary>
        public void AlphaBlt(ref GDRect dest, GapiSurface src, ref GDRect srcRect, GapiSurface alpha, ref GDRect alphaRect, AlphaBltOptions options, ref AlphaBltFX fx)
        {
            this.Draw(dest, src, srcRect, alpha, alphaRect, (int)fx.Opacity, false);
        }

        public void AlphaBltFast(int x, int y, GapiSurface src, GDRect srcRect, GapiSurface alpha, GDRect alphaRect, int opacity)
        {
            this.Draw(At(x, y, srcRect), src, srcRect, alpha, alphaRect, opacity, false);
        }

        public void Dispose()
        {
            this.Pixels = null;
        }

        private void Create(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            this.Pixels = new int[width * height];
        }

        private static GDRect Whole(GapiSurface surface)
        {
            return new GDRect(0, 0, surface.Width, surface.Height);
        }

        private static GDRect At(int x, int y, GDRect srcRect)
        {
            return new GDRect(x, y, x + srcRect.Width, y + srcRect.Height);
        }

        /// <summary>
        /// The one blit behind all the others: maps each destination pixel inside this surface
        /// back to its nearest source (and alpha) pixel, and skips those that fall outside them.
        /// </summary>
        private void Draw(GDRect dest, GapiSurface src, GDRect srcRect, GapiSurface alpha, GDRect alphaRect, int opacity, bool colorKey)
        {
            if (dest.Width <= 0 || dest.Height <= 0 || srcRect.Width <= 0 || srcRect.Height <= 0)
            {
                return;
            }
            int key = src.ColorKey.ToArgb() | Opaque;
            for (int y = Math.Max(dest.Top, 0); y < Math.Min(dest.Bottom, this.Height); y++)
            {
                int sy = srcRect.Top + (y - dest.Top) * srcRect.Height / dest.Height;
                int ay = alphaRect.Top + (y - dest.Top) * alphaRect.Height / dest.Height;
                if (sy < 0 || sy >= src.Height)
                {
                    continue;
                }
                for (int x = Math.Max(dest.Left, 0); x < Math.Min(dest.Right, this.Width); x++)
                {
                    int sx = srcRect.Left + (x - dest.Left) * srcRect.Width / dest.Width;
                    if (sx < 0 || sx >= src.Width)
                    {
                        continue;
                    }
                    int pixel = src.Pixels[sy * src.Width + sx];
                    if (colorKey && pixel == key)
                    {
                        continue;
                    }
                    int a = opacity;
                    if (alpha != null)
                    {
                        int ax = alphaRect.Left + (x - dest.Left) * alphaRect.Width / dest.Width;
                        if (ax < 0 || ax >= alpha.Width || ay < 0 || ay >= alpha.Height)
                        {
                            continue;
                        }
                        a = a * Brightness(alpha.Pixels[ay * alpha.Width + ax]) / 0xFF;
                    }
                    int i = y * this.Width + x;
                    this.Pixels[i] = a >= 0xFF ? pixel : Blend(pixel, this.Pixels[i], a);
                }
            }
        }

        private static int Brightness(int pixel)
        {
            return (((pixel >> 16) & 0xFF) + ((pixel >> 8) & 0xFF) + (pixel & 0xFF)) / 3;
        }

        private static int Blend(int src, int dest, int a)
        {
            int result = Opaque;
            for (int shift = 0; shift < 24; shift += 8)
            {
                int s = (src >> shift) & 0xFF;
                int d = (dest >> shift) & 0xFF;
                result |= ((s * a + d * (0xFF - a)) / 0xFF) << shift;
            }
            return result;
        }
    }
}
