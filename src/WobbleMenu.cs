/*
 * Builds a side menu of image buttons for the current screen resolution and draws them onto one
 * surface. The constructor loads the menu and button alpha images, whose file names end in the
 * resolution name, and sizes the menu from the menu alpha image. It then lays out one button per
 * entry in the name table, using a margin and spacing chosen for the resolution. RefreshMenu
 * redraws every button onto the menu surface in its current state, and Dispose releases the
 * buttons before the three surfaces.
 */
using System;
using GapiDrawNet;
using System.IO;
using System.Drawing;

namespace Wobble.Mobile
{
    class WobbleMenu : IDisposable
    {
        private GapiSurface bmpMenu;
        private GapiSurface bmpMenuAlpha;
        private GapiSurface bmpBtnAlpha;

        /// <summary>
        /// Parallel to btnEP: row i of btnEP holds the starting Enabled and Pressed flags of button
        /// i, so both arrays must keep the same order and length.
        /// </summary>
        private string[] buttonNames = new string[] { "btnExit",            "btnOpenFile",  "btnTargetAdd", "btnTargetDelete",  "btnToggleWobbling",    "btnFavorites", "btnSettings",  "btnInfo",  "btnToggleMenu" };
        private bool[,] btnEP =        { { true, false }, { true, false }, { false, false }, { false, false}, { false, false }, { false, false }, { false, false }, { true, false }, { true, false } };
        
        private int menuMargin;
        private int buttonSpacing;
        private DisplayMode displayMode;
        private string resName;

        public WobbleMenuButtons Buttons { get; set; }
        public GapiSurface Image { get { return this.bmpMenu; } }
        public GapiSurface AlphaImage { get { return this.bmpMenuAlpha; } }
        public GapiSurface AlphaButtonImage { get { return this.bmpBtnAlpha; } }
        public int Width { get; set; }
        public int Height { get; set; }
        public WobbleMenuButton MenuButton { get; set; }

        public WobbleMenu(string path, DisplayMode dispMode)
        {
            displayMode = dispMode;
            resName = Common.GetResolution(dispMode).ToString();

            // The menu alpha image fixes the menu's Width and Height, which the blank menu surface
            // and the bottom button's position then use.
            bmpMenuAlpha = new GapiSurface(Path.Combine(path, string.Format("MenuAlpha{0}.png", resName)), CreateSurfaceOptions.CacheAlpha);
            this.Width = bmpMenuAlpha.Width;
            this.Height = bmpMenuAlpha.Height;

            bmpMenu = new GapiSurface(this.Width, this.Height, CreateSurfaceOptions.CacheAlpha);
            bmpBtnAlpha = new GapiSurface(Path.Combine(path, string.Format("BtnAlpha{0}.png", resName)), CreateSurfaceOptions.CacheAlpha);

            menuMargin = GetMenuMargin();
            buttonSpacing = GetButtonSpacing();

            Buttons = new WobbleMenuButtons();

            // Buttons are stacked down from the top margin, and each step is the BtnAlpha image
            // height plus the spacing; the last button is instead pinned to the bottom margin. For
            // example, with margin 6, spacing 4 and a BtnAlpha height of 30, button 2 sits at y =
            // 6 + 34 * 2 = 74.
            for (int i = 0; i < buttonNames.Length; i++)
            {
                int btnX = menuMargin;
                int btnY = (i < buttonNames.Length - 1) ? menuMargin + ((bmpBtnAlpha.Height + buttonSpacing) * i) : this.Height - bmpBtnAlpha.Height - menuMargin;
                // Button file names add the resolution suffix, so btnExit with QVGA gives
                // btnExitQVGA.
                Buttons.Add(CreateButton(path, buttonNames[i] + resName, btnX, btnY, btnEP[i, 0], btnEP[i, 1]));
            }

            // The last entry, btnToggleMenu, is also exposed separately as MenuButton.
            MenuButton = Buttons[Buttons.Count - 1];
        }

        public GapiSurface RefreshMenu()
        {
            // Filling first wipes the previous frame, so buttons whose state changed are redrawn
            // from scratch.
            bmpMenu.FillRect(Color.FromArgb(40, 40, 40));

            for (int i = 0; i < this.Buttons.Count; i++)
            {
                WobbleMenuButton button = Buttons[i];
                bmpMenu.BltFast(button.X, button.Y, button.Image);
            }

            return bmpMenu;
        }

        public void Dispose()
        {
            if (Buttons != null)
            {
                foreach (WobbleMenuButton item in Buttons)
                {
                    if (item != null) item.Dispose();
                }
            }
            if (bmpMenu != null) bmpMenu.Dispose();
            if (bmpMenuAlpha != null) bmpMenuAlpha.Dispose();
            if (bmpBtnAlpha != null) bmpBtnAlpha.Dispose();
        }

        private WobbleMenuButton CreateButton(string path, string btnName, int x, int y, bool enabled, bool pressed)
        {
            WobbleMenuButton button = new WobbleMenuButton(path, btnName);
            button.X = x;
            button.Y = y;
            button.Enabled = enabled;
            button.Pressed = pressed;

            return button;
        }

        /// <summary>
        /// Both helpers read the resolution from the screen again. WVGA and any unlisted value keep
        /// the initial margin of 16, while the spacing falls back to 15.
        /// </summary>
        private int GetMenuMargin()
        {
            WobbleResolutions resolution = Common.GetResolution(this.displayMode);
            int mm = 16;
            switch (resolution)
            {
                case WobbleResolutions.QVGA:
                    mm = 6;
                    break;
                case WobbleResolutions.WQVGA:
                    mm = 8;
                    break;
                case WobbleResolutions.VGA:
                    mm = 12;
                    break;
                case WobbleResolutions.WVGA:
                default:
                    break;
            }

            return (mm);
        }

        private int GetButtonSpacing()
        {
            WobbleResolutions resolution = Common.GetResolution(this.displayMode);
            int bs = 16;
            switch (resolution)
            {
                case WobbleResolutions.QVGA:
                    bs = 4;
                    break;
                case WobbleResolutions.WQVGA:
                    bs = 7;
                    break;
                case WobbleResolutions.VGA:
                    bs = 11;
                    break;
                case WobbleResolutions.WVGA:
                default:
                    bs = 15;
                    break;
            }

            return (bs);
        }
    }
}
