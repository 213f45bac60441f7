/*
 * Holds one menu button's position and its three state images, loaded from PNG files named after
 * the button with no suffix, a G suffix and an On suffix. Image chooses among them from Enabled
 * and Pressed.
 */
using System;
using System.IO;
using GapiDrawNet;


namespace Wobble.Mobile
{
    class WobbleMenuButton : IDisposable
    {
        private GapiSurface bmpButton;
        private GapiSurface bmpButtonG;
        private GapiSurface bmpButtonOn;

        private int x;
        private int y;

        public int Width;

        public int Height;

        public int X
        {
            get { return this.x; }
            // Right and Bottom are computed when X or Y is set, so Width and Height must already
            // be known; for example, Width 40 and X 6 give Right 46.
            set { this.x = value; this.Right = this.x + this.Width; }
        }

        public int Y
        {
            get { return this.y; }
            set { this.y = value; this.Bottom = this.y + this.Height; }
        }
        
        public int Bottom;

        public int Right;

        public bool Enabled;

        public bool Pressed;
        
        public WobbleMenuButton(string path, string buttonName)
        {
            string filePath = Path.Combine(path, buttonName + ".png");
            // If the base image file is absent, Width and Height stay 0.
            if (File.Exists(filePath))
            {
                bmpButton = new GapiSurface(filePath, CreateSurfaceOptions.CacheAlpha);
                this.Width = bmpButton.Width;
                this.Height = bmpButton.Height;
            }

            // A missing variant file leaves its surface null.
            filePath = Path.Combine(path, buttonName + "G.png");
            if (File.Exists(filePath)) bmpButtonG = new GapiSurface(filePath, CreateSurfaceOptions.CacheAlpha);

            filePath = Path.Combine(path, buttonName + "On.png");
            if (File.Exists(filePath)) bmpButtonOn = new GapiSurface(filePath, CreateSurfaceOptions.CacheAlpha);
        }

        public GapiSurface Image
        {
            get
            {
                // A disabled button shows the G image; an enabled button shows the On image when
                // pressed and the base image otherwise.
                if (!Enabled)
                {
                    return this.bmpButtonG;
                }
                else
                {
                    if (!Pressed)
                    {
                        return this.bmpButton;
                    }
                    else
                    {
                        return this.bmpButtonOn;
                    }
                }
            }
        }

        public void Dispose()
        {
            if (bmpButton != null) bmpButton.Dispose();
            if (bmpButtonG != null) bmpButtonG.Dispose();
            if (bmpButtonOn != null) bmpButtonOn.Dispose();
        }
    }
}
