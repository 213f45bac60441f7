// Stand-in for GapiDrawNet, the .NET wrapper of the phone's native GapiDraw graphics library,
// which no registry serves. The display is a back buffer that Flip draws onto the form's window
// through System.Drawing; GapiDraw is the library-wide handle, which holds nothing here.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GapiDrawNet
{
    public class GapiDisplay : IDisposable
    {
        private IntPtr window;
        private Bitmap frame;

        public GapiSurface BackBuffer { get; private set; }

        /// <summary>
        /// The screen is not rotated.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return DisplayMode.DefaultPortraitMode; }
        }

        public void OpenDisplay(OpenDisplayOptions options, IntPtr window, int width, int height)
        {
            this.window = window;
            this.BackBuffer = new GapiSurface(width, height, CreateSurfaceOptions.SystemMemoryStorage);
            this.frame = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Copies the back buffer into the frame bitmap and draws that at the window's corner.
        /// </summary>
        public void Flip()
        {
            if (this.frame == null)
            {
                return;
            }
            Rectangle all = new Rectangle(0, 0, this.frame.Width, this.frame.Height);
            BitmapData data = this.frame.LockBits(all, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(this.BackBuffer.Pixels, 0, data.Scan0, this.BackBuffer.Pixels.Length);
            this.frame.UnlockBits(data);
            using (Graphics g = Graphics.FromHwnd(this.window))
            {
                g.DrawImageUnscaled(this.frame, 0, 0);
            }
        }

        public void CloseDisplay()
        {
            if (this.frame != null)
            {
                this.frame.Dispose();
                this.frame = null;
            }
        }

        public void Dispose()
        {
            this.CloseDisplay();
        }
    }

    public static class GapiDraw
    {
        public static void Dispose()
        {
        }
    }
}
