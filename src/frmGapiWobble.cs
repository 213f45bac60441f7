/*
 * Shows a picture full screen through GapiDraw, lets the user place, move, resize and delete
 * targets over it, and then makes each target region of the picture wobble. A 40 ms timer drives
 * everything. On each tick it feeds G-sensor changes into the wobble, closes the menu after five
 * seconds and redraws the whole back buffer through DrawScreen. The wobblingStarted flag splits
 * two modes. While it is false, touches edit targets through ManageTarget and HandleActiveTarget,
 * and DrawTarget draws each target and records its ClipBounds. StartWobble then cuts every target
 * into nested slices of bmpBG through InitWobbler and GetSlice, which read those ClipBounds, and
 * Wobble and StretchWobblie move the slices. Touches in the menu column go to HandleMouseClick
 * first, and only touches it does not claim reach the targets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GapiDrawNet;
using Sensors;

namespace Wobble.Mobile
{
    public class frmGapiWobble : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Every draw method writes to this display's BackBuffer; LoadImage closes it and replaces
        /// it with a new one.
        /// </summary>
        private GapiDrawNet.GapiDisplay Display = null;
        private string imageFileName = "";
        /// <summary>
        /// Screen-sized surface holding the scaled picture. CreateBackground redraws into this same
        /// surface and returns it, and the wobble slices are cut from it.
        /// </summary>
        private GapiDrawNet.GapiSurface bmpBG = null;
        private GapiDrawNet.GapiSurface bmpTarget = null;
        /// <summary>
        /// Serves both as the alpha channel when a target is drawn and as the mask that shapes each
        /// slice in GetSlice.
        /// </summary>
        private GapiDrawNet.GapiSurface bmpTargetAlpha = null;
        /// <summary>
        /// Spring strength used by Wobble. It starts at 0.1, rises by 0.1 per added target and
        /// falls by 0.1 per deleted one, and HandleActiveTarget recomputes it from the target count
        /// and size.
        /// </summary>
        private double tempo = 0.1;
        /// <summary>
        /// Damping factor multiplied into every wobblie's velocity each tick; 0.99 keeps 99% of it,
        /// so the motion dies out slowly.
        /// </summary>
        private double wobble = 0.99;
        private double targetH = 100.0;
        private double targetW = 100.0;
        /// <summary>
        /// Caps the slices per wobblie; InitWobbler otherwise uses half the target's larger side.
        /// </summary>
        private int maxSliceCnt = 15;
        /// <summary>
        /// Smallest half-extent allowed when resizing, so resizing never makes a target smaller
        /// than 40 by 40. Half of this value is the offset that decides between moving and
        /// resizing.
        /// </summary>
        private double minTargetWidth = 20.0;
        private double minTargetHeight = 20.0;
        /// <summary>
        /// Furthest, in pixels, StretchWobblie lets a wobblie's innermost slice move from its rest
        /// position. It is also the sensor change per tick that timer1_Tick ignores.
        /// </summary>
        private double maxHStretch = 7.0;
        private double maxVStretch = 7.0;
        /// <summary>
        /// Only slot 1 is written, by HandleActiveTarget.
        /// </summary>
        private string[] text = new string[10];
        System.Drawing.Font myFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 5, FontStyle.Regular);
        System.Drawing.SolidBrush myTextBrush = new System.Drawing.SolidBrush(Color.Green);

        WobbleMenu menu;
        WobbleResolutions resolution;
        /// <summary>
        /// Set when the menu has just closed, so HideMenu repaints the strip the menu covered;
        /// ShowMenu and HideMenu both clear it.
        /// </summary>
        private bool menuUpdate = false;
        private bool menuVisible = false;
        /// <summary>
        /// Time of the last menu interaction; timer1_Tick closes the menu five seconds after it.
        /// </summary>
        private DateTime menuShowTime;

        private string imagesFolderPath = "";

        /// <summary>
        /// Stays null until the first target is added. Newest first, because AddTarget inserts at
        /// index 0, and index 0 is the reference the others follow in StretchWobblie.
        /// </summary>
        private List<Wobblie> wobblies = null;

        /// <summary>
        /// Target being moved or resized in editing mode; ManageTarget sets it and OnMouseUp clears
        /// it.
        /// </summary>
        private WobbleTarget activeTarget = null;
        private bool dragging = false;

        /// <summary>
        /// Wobblie under the finger while wobbling, or null; ManageWobblie sets it.
        /// </summary>
        private Wobblie draggedWobblie = null;

        /// <summary>
        /// Offset of the press from the target centre, recorded by ManageTarget. HandleActiveTarget
        /// uses it to choose between resizing and moving.
        /// </summary>
        private int mdX = 0;
        private int mdY = 0;
        /// <summary>
        /// The code treats null as no sensor: timer1_Tick then skips sensor input and OnLoad turns
        /// vibration off.
        /// </summary>
        private IGSensor gSensor = GSensorFactory.CreateGSensor();
        /// <summary>
        /// Previous sensor reading; timer1_Tick works only on the change between consecutive
        /// readings.
        /// </summary>
        private GVector oldV;
        /// <summary>
        /// While true, touching a target removes it instead of selecting it.
        /// </summary>
        private bool deletingTarget = false;
        private bool wobblingStarted = false;
        private LED vibrator = new LED();
        /// <summary>
        /// Gates every call that vibrates or activates the vibrator; setting it Inactive is never
        /// gated.
        /// </summary>
        private bool vibrate = true;

        private Microsoft.WindowsCE.Forms.ScreenOrientation screenOrientation;
        /// <summary>
        /// Read in OnLoad once the form covers the screen; all centring and clipping use these
        /// values.
        /// </summary>
        private int screenWidth;
        private int screenHeight;

        public frmGapiWobble()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Order matters here. The form is sized to the screen first, the display is opened at that
        /// size, and the resolution read from the display mode then picks the folder for the target
        /// and menu images.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The phone's shell gives a maximized form the whole screen before its load; Mono on
            // X does so only after it.
            this.Bounds = Screen.PrimaryScreen.Bounds;

            screenWidth = this.Width;
            screenHeight = this.Height;

            Display = new GapiDisplay();

            Display.OpenDisplay(
                (OpenDisplayOptions.GAPI_LETHAL_FULLSCREEN
                | OpenDisplayOptions.GAPI_DESKTOP_BLIT
                | OpenDisplayOptions.GAPI_PERSIST_SURFACE_ON_CLOSE),
                this.Handle, screenWidth, screenHeight);

            resolution = Common.GetResolution(Display.DisplayMode);
            imagesFolderPath = Common.GetResolutionImagesFolderPath(resolution);
            bmpTarget = new GapiSurface(System.IO.Path.Combine(imagesFolderPath, String.Format("Target{0}.png", resolution)), CreateSurfaceOptions.SystemMemoryStorage);
            bmpTargetAlpha = new GapiSurface(System.IO.Path.Combine(imagesFolderPath, String.Format("TargetAlpha{0}.png", resolution)), CreateSurfaceOptions.SystemMemoryStorage);

            // CreateBackground draws into the existing bmpBG, so a screen-sized surface must exist
            // before its first call; the call returns that same surface.
            bmpBG = new GapiSurface(screenWidth, screenHeight, CreateSurfaceOptions.SystemMemoryStorage);
            bmpBG = CreateBackground(System.IO.Path.Combine(Common.GetRootImagesFolderPath(), "Logo.png"));

            // Builds the menu once from the images folder and the display mode; later calls only
            // refresh the button states.
            CreateMenu();
            // With a sensor, the first reading becomes the baseline for timer1_Tick; without one,
            // vibration is switched off as well.
            if (gSensor != null)
            {
                oldV = gSensor.GetGVector();
            }
            else
            {
                vibrate = false;
            }
        }

        /// <summary>
        /// All drawing goes through GapiDraw from the timer; a paint only sets the title text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.Text = "hdWobble";
        }

        /// <summary>
        /// Not calling the base keeps WinForms from filling the background over the GapiDraw
        /// output.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // nothing at all here        
        }

        /// <summary>
        /// Size changes are ignored; screenWidth and screenHeight keep the values read in OnLoad.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // nothing at all here        
        }

        /// <summary>
        /// The timer runs only while the form has focus, so drawing and sensor polling stop while
        /// it lacks focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            timer1.Enabled = true;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            timer1.Enabled = false;
        }

        /// <summary>
        /// The touch is offered to the menu first; otherwise the wobblies are walked from index 0,
        /// the newest. While wobbling, each visited wobblie is stretched toward the touch, and the
        /// loop stops at the first one under the finger and starts vibration. While editing, a hit
        /// target is selected or deleted. Any hit sets dragging for OnMouseMove.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            bool success = false;
            if (!HandleMouseClick(e.X, e.Y))
            {
                if (wobblies!=null)
                {
                    for (int i = 0; i < wobblies.Count; i++)
                    {
                        Wobblie wobblie = wobblies[i];
                        if (wobblingStarted)
                        {
                            // ManageWobblie resets draggedWobblie to null on a miss, so after the
                            // loop it holds the hit wobblie or null.
                            success = ManageWobblie(wobblie, e.X, e.Y);
                            this.StretchWobblie(wobblies[0], wobblie, i, e.X, e.Y);
                            if (draggedWobblie != null)
                            {
                                if (vibrate)
                                {
                                    vibrator.Status = Status.Active;
                                }
                            }
                        }
                        else
                        {
                            if (wobblie.Target != null)
                            {
                                // ManageTarget may remove this wobblie from the list; breaking
                                // right after a success keeps the loop from running over the
                                // changed list.
                                success = this.ManageTarget(wobblie, e.X, e.Y);
                            }
                        }
                        if (success)
                        {
                            break;
                        }
                    }
                }
            }
            if (success)
            {
                dragging = true;
            }
        }

        /// <summary>
        /// While dragging in wobbling mode, the wobblie under the finger is searched again on every
        /// move. If one is found, only it follows the finger; otherwise vibration stops and all
        /// wobblies stretch together. In editing mode the active target is moved or resized and
        /// redrawn at once, without waiting for a tick.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging && wobblingStarted && wobblies != null)
            {
                bool success = false;
                for (int i = 0; i < wobblies.Count; i++)
                {
                    Wobblie wobblie = wobblies[i];
                    success = ManageWobblie(wobblie, e.X, e.Y);
                    if (success)
                    {
                        break;
                    }
                }
                if (draggedWobblie != null)
                {
                    if (vibrator.Status == Status.Inactive && vibrate)
                    {
                        vibrator.Status = Status.Active;
                    }
                    // Passing null as the first wobblie makes StretchWobblie centre the innermost
                    // slice on the touch, whatever the index.
                    StretchWobblie(null, draggedWobblie, 0, e.X, e.Y);
                }
                else
                {
                    vibrator.Status = Status.Inactive;
                    for (int i = 0; i < wobblies.Count; i++)
                    {
                        Wobblie wobblie = wobblies[i];
                        StretchWobblie(wobblies[0], wobblie, i, e.X, e.Y);
                    }
                }
            }
            else if (!wobblingStarted && this.activeTarget != null)
            {
                HandleActiveTarget(e.X, e.Y);
                DrawScreen();
            }
        }

        /// <summary>
        /// Ends every kind of drag. Wobble skips the spring only while dragging, so from the next
        /// tick the slices spring back toward their targets.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            dragging = false;
            this.activeTarget = null;
            draggedWobblie = null;
            vibrator.Status = Status.Inactive;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposeWobblies();
            DisposeBitmaps();
            DisposeDisplay();
            vibrator.Status = Status.Inactive;

            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (gSensor != null)
            {
                if (wobblingStarted && wobblies != null)
                {
                    GVector newV = gSensor.GetGVector();
                    // Only the change since the last tick counts, so a steady tilt gives zero and
                    // moves nothing.
                    double dX = newV.X - oldV.X;
                    double dY = newV.Y - oldV.Y;
                    oldV = newV;
                    // Example: if X changes by 9 and maxHStretch is 7, every wobblie is stretched
                    // toward a point 9 to the right of the first target's centre; a change of 5 is
                    // ignored.
                    if (Math.Abs(dX) > maxHStretch || Math.Abs(dY) > maxVStretch)
                    {
                        // The point is the first target's centre plus the change. StretchWobblie
                        // then clamps each innermost slice to within maxHStretch of its rest
                        // position.
                        int mX = (int)(wobblies[0].Target.cX + dX);
                        int mY = (int)(wobblies[0].Target.cY + dY);
                        for (int i = 0; i < wobblies.Count; i++)
                        {
                            Wobblie wobblie = wobblies[i];
                            this.StretchWobblie(wobblies[0], wobblie, i, mX, mY);
                        }
                    }
                }
            }
            if (this.menuVisible)
            {
                TimeSpan ts = DateTime.Now.Subtract(this.menuShowTime);
                // Closes the menu once five seconds have passed since the last menu interaction;
                // menuUpdate makes HideMenu repaint the area it covered.
                if (ts.Seconds >= 5)
                {
                    this.menuVisible = false;
                    this.menuUpdate = true;
                }
            }
            // Redraws on every tick, whether or not anything changed.
            this.DrawScreen();
        }

        /// <summary>
        /// If the dialog is cancelled, the previous imageFileName stays and that file is loaded
        /// again. Any failure only blacks out the back buffer.
        /// </summary>
        private void OpenFile()
        {
            openFileDialog1.Filter =
                "JPEG files (*.jpg)|*.jpg|" +
                "JPEG files (*.jpeg)|*.jpeg|" +
                "PNG files (*.png)|*.png|" +
                "Bitmap files (*.bmp)|*.bmp|" +
                "All files (*.*)|*.*"
                ;
            openFileDialog1.FilterIndex = 1;
            DialogResult result = this.openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.imageFileName = this.openFileDialog1.FileName;
            }
            try
            {
                if (System.IO.File.Exists(this.imageFileName))
                {
                    this.bmpBG = CreateBackground(this.imageFileName);
                    if (this.bmpBG != null)
                    {
                        this.Display.BackBuffer.FillRect(Color.Black);
                    }
                }
            }
            catch (Exception)
            {
                this.Display.BackBuffer.FillRect(Color.Black);
            }
        }

        /// <summary>
        /// The timer is stopped and the display closed and disposed while the album dialog is
        /// modal, then a new display opens with the same options and size. The timer restarts only
        /// at the end, so no tick draws on a closed display.
        /// </summary>
        private void LoadImage()
        {
            timer1.Enabled = false;
            Display.CloseDisplay();
            Display.Dispose();
            frmAlbum albumForm = new Wobble.Mobile.frmAlbum();
            albumForm.ShowDialog();
            string pictureFileName = albumForm.SelectedImage;
            albumForm.Dispose();
            Display = new GapiDisplay();
            Display.OpenDisplay(
                (OpenDisplayOptions.GAPI_LETHAL_FULLSCREEN
                | OpenDisplayOptions.GAPI_DESKTOP_BLIT
                | OpenDisplayOptions.GAPI_PERSIST_SURFACE_ON_CLOSE),
                this.Handle, screenWidth, screenHeight);
            try
            {
                // A missing or nonexistent path leaves both the background and imageFileName as
                // they were; File.Exists returns false for null.
                if (System.IO.File.Exists(pictureFileName))
                {
                    this.bmpBG = CreateBackground(pictureFileName);
                    if (this.bmpBG != null)
                    {
                        this.Display.BackBuffer.FillRect(Color.Black);
                        // imageFileName changes only after a load succeeds; CreateMenu and the
                        // menu actions use it to allow adding targets and wobbling.
                        this.imageFileName = pictureFileName;
                    }
                    else
                    {
                        this.bmpBG = this.CreateBackground(System.IO.Path.Combine(Common.GetRootImagesFolderPath(), "Logo.png"));
                    }
                }
            }
            catch (Exception)
            {
                this.Display.BackBuffer.FillRect(Color.Black);
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Scales the picture to fit the screen, shrinking but never enlarging and keeping its
        /// aspect, centres it and draws it over black into bmpBG. Example: 800 by 400 on a 240 by
        /// 320 screen gives hScale 1.25, so 640 by 320. wScale is then about 2.67, so 240 by 120,
        /// drawn at y 100.
        /// </summary>
        GapiSurface CreateBackground(string fileName)
        {
            using (GapiSurface bgSrc = new GapiSurface(fileName, CreateSurfaceOptions.SystemMemoryStorage))
                 {
                double bgW = bgSrc.Width;
                double bgH = bgSrc.Height;
                double hScale = bgH / screenHeight;
                if (hScale > 1.0)
                {
                    bgH = screenHeight;
                    bgW = bgW / hScale;
                }
                double wScale = bgW / screenWidth;
                if (wScale > 1.0)
                {
                    bgW = screenWidth;
                    bgH = bgH / wScale;
                }
                int zx = (int)Math.Round((screenWidth - bgW) / 2);
                if (zx < 0)
                {
                    zx = 0;
                }
                int zy = (int)Math.Round((screenHeight - bgH) / 2);
                if (zy < 0)
                {
                    zy = 0;
                }
                // The rectangle is built from left, top, right and bottom, and Blt stretches the
                // source into it.
                GDRect tgt = new GDRect(zx, zy, zx + (int)bgW, zy + (int)bgH);
                this.bmpBG.FillRect(Color.Black);
                this.bmpBG.Blt(tgt, bgSrc);
            }
            return this.bmpBG;
        }

        /// <summary>
        /// The menu is created only once, but Enabled and Pressed are recomputed from the current
        /// state on every call. ShowMenu calls this every frame, so the buttons follow the state.
        /// Loading needs wobbling off, adding needs a picture, removing also needs targets,
        /// toggling wobbling needs a picture and targets, and a button shows pressed only when it
        /// is enabled.
        /// </summary>
        private void CreateMenu()
        {
            if (this.menu == null)
            {
                this.menu = new WobbleMenu(imagesFolderPath, Display.DisplayMode);
            }
            this.menu.Buttons[WobbleMenuButtons.LoadImage].Enabled = !this.wobblingStarted;
            this.menu.Buttons[WobbleMenuButtons.AddWobblie].Enabled = (!this.wobblingStarted) && (!String.IsNullOrEmpty(this.imageFileName));
            this.menu.Buttons[WobbleMenuButtons.RemoveTarget].Enabled = (!this.wobblingStarted) && (!String.IsNullOrEmpty(this.imageFileName)) && (this.wobblies != null) && (this.wobblies.Count > 0);
            this.menu.Buttons[WobbleMenuButtons.RemoveTarget].Pressed = (this.menu.Buttons[WobbleMenuButtons.RemoveTarget].Enabled) && (this.deletingTarget);
            this.menu.Buttons[WobbleMenuButtons.ToggleWobbling].Enabled = !String.IsNullOrEmpty(this.imageFileName) && (this.wobblies != null) && (this.wobblies.Count > 0);
            this.menu.Buttons[WobbleMenuButtons.ToggleWobbling].Pressed = (this.menu.Buttons[WobbleMenuButtons.ToggleWobbling].Enabled) && (this.wobblingStarted);
            this.menu.MenuButton.Pressed = true;
            this.menu.RefreshMenu();
        }

        /// <summary>
        /// Draws the whole menu at the top left through its alpha image, at opacity 0x60 while
        /// wobbling and fully opaque otherwise.
        /// </summary>
        private void ShowMenu()
        {
            this.CreateMenu();
            GDRect tgt = new GDRect(0, 0, this.menu.Width, this.menu.Height);
            GDRect src = new GDRect(0, 0, this.menu.Width, this.menu.Height);
            GDRect msk = new GDRect(0, 0, this.menu.Width, this.menu.Height);
            AlphaBltFX fx = new AlphaBltFX();
            fx.Opacity = (uint)(this.wobblingStarted ? 0x60 : 0xff);
            this.Display.BackBuffer.AlphaBlt(ref tgt, this.menu.Image, ref src, this.menu.AlphaImage, ref msk, AlphaBltOptions.AlphaSource, ref fx);
            this.menuVisible = true;
            this.menuUpdate = false;
        }

        /// <summary>
        /// When the menu has just closed, the strip it covered is restored from bmpBG. After that
        /// only the unpressed menu button is drawn, with the same opacity rule as ShowMenu.
        /// </summary>
        private void HideMenu()
        {
            if (this.menuUpdate)
            {
                this.Display.BackBuffer.BltFast(0, 0, this.bmpBG, new GDRect(0, 0, menu.Width, menu.Height));
            }
            GDRect src = new GDRect(0, 0, this.menu.MenuButton.Width, this.menu.MenuButton.Height);
            GDRect tgt = new GDRect(this.menu.MenuButton.X, this.menu.MenuButton.Y, this.menu.MenuButton.X + this.menu.MenuButton.Width, this.menu.MenuButton.Y + this.menu.MenuButton.Height);
            GDRect msk = new GDRect(0, 0, this.menu.MenuButton.Width, this.menu.MenuButton.Height);
            AlphaBltFX fx = new AlphaBltFX();
            fx.Opacity = (UInt32)(this.wobblingStarted ? 0x60 : 0xff);
            this.menu.MenuButton.Pressed = false;
            this.Display.BackBuffer.AlphaBlt(ref tgt, this.menu.MenuButton.Image, ref src, this.menu.AlphaButtonImage, ref msk, AlphaBltOptions.AlphaSource, ref fx);
            this.menuVisible = false;
            this.menuUpdate = false;
        }

        private void DrawMenu()
        {
            if (this.menuVisible)
            {
                this.ShowMenu();
            }
            else
            {
                this.HideMenu();
            }
        }

        /// <summary>
        /// Only an x strictly between the menu button's X and Right counts. Within that column,
        /// when the menu is open, the button rows are tested by y, with edges excluded. It returns
        /// true when a row or the menu button is hit, so OnMouseDown skips the targets.
        /// </summary>
        private bool HandleMouseClick(int mX, int mY)
        {
            bool result = false;
            if ((mX > this.menu.MenuButton.X) && (mX < this.menu.MenuButton.Right))
            {
                if (this.menuVisible)
                {
                    // Assumed to be a hit; reset to false below if no row matches.
                    result = true;
                    if ((mY > this.menu.Buttons[WobbleMenuButtons.CloseApp].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.CloseApp].Bottom))
                    {
                        MenuActionCloseApp();
                    }
                    else if ((mY > this.menu.Buttons[WobbleMenuButtons.LoadImage].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.LoadImage].Bottom))
                    {
                        MenuActionLoadImage();
                    }
                    else
                    {
                        if ((mY > this.menu.Buttons[WobbleMenuButtons.AddWobblie].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.AddWobblie].Bottom))
                        {
                            MenuActionAddWobblie();
                        }
                        else
                        {
                            if ((mY > this.menu.Buttons[WobbleMenuButtons.RemoveTarget].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.RemoveTarget].Bottom))
                            {
                                MenuActionToggleRemoveWobblie();
                            }
                            else
                            {
                                if ((mY > this.menu.Buttons[WobbleMenuButtons.ToggleWobbling].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.ToggleWobbling].Bottom))
                                {
                                    MenuActionToggleWobbling();
                                }
                                else
                                {
                                    if ((mY > this.menu.Buttons[WobbleMenuButtons.OpenFavorites].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.OpenFavorites].Bottom))
                                    {
                                        MenuActionOpenFavorites();
                                    }
                                    else
                                    {
                                        if ((mY > this.menu.Buttons[WobbleMenuButtons.ConfigSettings].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.ConfigSettings].Bottom))
                                        {
                                            MenuActionShowSettings();
                                        }
                                        else
                                        {
                                            if ((mY > this.menu.Buttons[WobbleMenuButtons.ConfigDeveloperInfo].Y) && (mY < this.menu.Buttons[WobbleMenuButtons.ConfigDeveloperInfo].Bottom))
                                            {
                                                MenuActionShowInfo();
                                            }
                                            else
                                            {
                                                result = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Tested whether or not the menu is open, so when the menu is closed the menu
                // button is the only active spot in the column.
                if ((mY > this.menu.MenuButton.Y) && (mY < this.menu.MenuButton.Bottom))
                {
                    this.MenuActionToggleMenu();
                    result = true;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        private void MenuActionCloseApp()
        {
            if (vibrate)
            {
                vibrator.Vibrate(50);
            }
            this.Close();
        }

        /// <summary>
        /// HandleMouseClick hits rows by position and never reads Enabled, so each action repeats
        /// the condition its button uses. Resetting menuShowTime keeps the menu open for another
        /// five seconds.
        /// </summary>
        private void MenuActionLoadImage()
        {
            if (!this.wobblingStarted)
            {
                if (vibrate)
                {
                    vibrator.Vibrate(50);
                }
                this.LoadImage();
            }
            this.menuShowTime = DateTime.Now;
        }

        private void MenuActionAddWobblie()
        {
            if (!String.IsNullOrEmpty(this.imageFileName) && !this.wobblingStarted)
            {
                if (vibrate)
                {
                    vibrator.Vibrate(50);
                }
                this.AddTarget();
            }
            this.menuShowTime = DateTime.Now;
        }

        /// <summary>
        /// Flips delete mode; while it is on, the next touch on a target removes that target.
        /// </summary>
        private void MenuActionToggleRemoveWobblie()
        {
            if (!String.IsNullOrEmpty(this.imageFileName) && !this.wobblingStarted && wobblies != null && wobblies.Count > 0)
            {
                if (vibrate)
                {
                    vibrator.Vibrate(50);
                }
                this.deletingTarget = !this.deletingTarget;
                this.menuShowTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Stopping disposes the slices and returns to editing with the menu still open. Starting
        /// builds the slices and closes the menu at once.
        /// </summary>
        private void MenuActionToggleWobbling()
        {
            if ((!String.IsNullOrEmpty(this.imageFileName)) && (wobblies != null && wobblies.Count>0))
            {
                if (vibrate)
                {
                    vibrator.Vibrate(50);
                }
                if (this.wobblingStarted)
                {
                    this.StopWobble();
                    this.menuShowTime = DateTime.Now;
                }
                else
                {
                    this.StartWobble();
                    this.HideMenu();
                }
            }
        }

        private void MenuActionOpenFavorites()
        {
        }

        private void MenuActionShowSettings()
        {
        }

        /// <summary>
        /// The timer is paused while the modal info dialog is shown centred on the screen.
        /// </summary>
        private void MenuActionShowInfo()
        {
            if (vibrate)
            {
                vibrator.Vibrate(50);
            }
            timer1.Enabled = false;
            frmInfo infoView = new frmInfo();
            infoView.Left = (screenWidth - infoView.Width) / 2;
            infoView.Top = (screenHeight - infoView.Height) / 2;
            infoView.ShowDialog();
            infoView.Dispose();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Flips visibility; menuUpdate makes sure the area of a closing menu is repainted.
        /// </summary>
        private void MenuActionToggleMenu()
        {
            if (vibrate)
            {
                vibrator.Vibrate(50);
            }
            this.menuUpdate = true;
            this.menuVisible = !this.menuVisible;
            this.menuShowTime = DateTime.Now;
        }

        /// <summary>
        /// The new target is centred at the default size. When others exist, it takes the size of
        /// the last list entry, which is the oldest target because inserts go to index 0. Its
        /// centre is computed only after that size is copied. Inserting at 0 draws it on top and
        /// makes it the reference wobblie.
        /// </summary>
        private void AddTarget()
        {
            if (wobblies == null)
            {
                wobblies = new List<Wobblie>();
            }
            Wobblie wobblie = new Wobblie();
            wobblie.Target = CreateWobbleTarget();
            if (wobblies.Count > 0)
            {
                wobblie.Target.Width = wobblies[wobblies.Count-1].Target.Width;
                wobblie.Target.Height = wobblies[wobblies.Count-1].Target.Height;
            }
            wobblie.Target = GetTargetCenter(wobblie.Target);
            wobblies.Insert(0, wobblie);
            this.tempo += 0.1;
        }

        /// <summary>
        /// The hit test includes the edges. In delete mode it removes and disposes the wobblie,
        /// leaves delete mode when none are left, adjusts tempo and redraws at once. Otherwise it
        /// selects the target and records the press offset. Returns true on a hit either way.
        /// </summary>
        private bool ManageTarget(Wobblie wobblie, int mX, int mY)
        {
            WobbleTarget target = wobblie.Target;
            if ((mX >= target.X) && (mX <= (target.X + target.Width)) && (mY >= target.Y) && (mY <= (target.Y + target.Height)))
            {
                if (deletingTarget)
                {
                    this.wobblies.Remove(wobblie);
                    wobblie.Dispose();
                    if (this.wobblies.Count==0)
                    {
                        this.deletingTarget = false;
                    }
                    this.tempo -= 0.1;
                    this.DrawScreen();
                }
                else
                {
                    this.activeTarget = wobblie.Target;
                    mdX = (int)(mX - this.activeTarget.cX);
                    mdY = (int)(mY - this.activeTarget.cY);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// ManageTarget can remove an item from the list being enumerated, so the loop must break
        /// right after a hit; delete mode ends after one attempt.
        /// </summary>
        private void DeleteTarget(int mX, int mY)
        {
            foreach (Wobblie wobblie in this.wobblies)
            {
                if (this.ManageTarget(wobblie, mX, mY))
                {
                    break;
                }
            }
            this.deletingTarget = false;
        }

        private void HandleActiveTarget(int mX, int mY)
        {
            if (this.activeTarget != null)
            {
                // Only a press more than 10 px right of or below the centre resizes, because the
                // offsets are signed; a press anywhere else moves the target.
                if ((mdX > this.minTargetWidth / 2.0) || (mdY > this.minTargetHeight / 2.0))
                {
                    // The new half-extents are the finger's distance from the fixed centre, at
                    // least 20 each, so the target grows or shrinks around its centre.
                    int pX = (int)Math.Abs(mX - this.activeTarget.cX);
                    int pY = (int)Math.Abs(mY - this.activeTarget.cY);
                    if (pX < this.minTargetWidth)
                    {
                        pX = (int)this.minTargetWidth;
                    }
                    if (pY < this.minTargetHeight)
                    {
                        pY = (int)this.minTargetHeight;
                    }
                    if (pX > 0 && pY > 0)
                    {
                        this.activeTarget.X = this.activeTarget.cX - pX;
                        this.activeTarget.Y = this.activeTarget.cY - pY;
                        this.activeTarget.Width = 2 * pX;
                        this.activeTarget.Height = 2 * pY;
                        int hs = (int)this.activeTarget.Width / 100;
                        int vs = (int)this.activeTarget.Height / 100;
                        // Example: with 2 wobblies and a 240 by 160 target, hs is 2 and vs is 1,
                        // so tempo is 0.1 × (1 + 2 + 2) = 0.5.
                        this.tempo = 0.1 * (1 + this.wobblies.Count + Math.Max(hs, vs));
                        text[1] = String.Format("tempo={0:0.00000}", this.tempo);
                    }
                }
                else
                {
                    // Moving centres the target on the finger, then the stored centre is
                    // recomputed.
                    this.activeTarget.X = mX - this.activeTarget.Width / 2.0;
                    this.activeTarget.Y = mY - this.activeTarget.Height / 2.0;
                    this.activeTarget = GetTargetCenter(this.activeTarget);
                }
                // Stores the edited target back into the wobblie whose target compares equal to
                // it.
                foreach (Wobblie wobblie in this.wobblies)
                {
                    if (wobblie.Target.Equals(this.activeTarget))
                    {
                        wobblie.Target = this.activeTarget;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clips the target rectangle to the screen and maps the visible part into image
        /// coordinates. Example: X of -20, width 100 and a 200 px image give zX 20 and scale 2, so
        /// the source starts at 40 and the target starts at 0. That source rectangle is saved as
        /// ClipBounds for GetSlice.
        /// </summary>
        private void DrawTarget(WobbleTarget target)
        {
            int tgtX = (int)target.X;
            int tgtY = (int)target.Y;
            int tgtW = (int)target.Width;
            int tgtH = (int)target.Height;

            int zX = tgtX < 0 ? -tgtX : 0;
            int zY = tgtY < 0 ? -tgtY : 0;

            int wX = tgtX + tgtW <= screenWidth ? 0 : tgtX + tgtW - screenWidth;
            int hY = tgtY + tgtH <= screenHeight ? 0 : tgtY + tgtH - screenHeight;

            int imgW = this.bmpTarget.Width;
            int imgH = this.bmpTarget.Height;

            double zXscale = (double)imgW / (double)tgtW;
            double hYscale = (double)imgH / (double)tgtH;

            GDRect src = new GDRect((int)Math.Round(zX * zXscale), (int)Math.Round(zY * hYscale), imgW - (int)Math.Round(wX * zXscale), imgH - (int)Math.Round(hY * hYscale));
            GDRect msk = src;
            GDRect tgt = new GDRect(tgtX + zX, tgtY + zY, tgtX + tgtW - wX, tgtY + tgtH - hY);
            GDRect rstr = src;
            AlphaBltFX fx = new AlphaBltFX();
            fx.Opacity = 0xA0;
            this.Display.BackBuffer.AlphaBlt(ref tgt, this.bmpTarget, ref msk, this.bmpTargetAlpha, ref rstr, AlphaBltOptions.AlphaSource, ref fx);
            target.ClipBounds = src;
        }

        /// <summary>
        /// cX and cY are not set here; callers pass the result through GetTargetCenter.
        /// </summary>
        private WobbleTarget CreateWobbleTarget()
        {
            WobbleTarget wobbleTarget = new WobbleTarget();
            wobbleTarget.X = (this.screenWidth - this.targetW) / 2;
            wobbleTarget.Y = (this.screenHeight - this.targetH) / 2;
            wobbleTarget.Width = this.targetW;
            wobbleTarget.Height = this.targetH;
            return wobbleTarget;
        }

        /// <summary>
        /// Rounds the centre to whole pixels and returns the same object so callers can assign it.
        /// </summary>
        private WobbleTarget GetTargetCenter(WobbleTarget target)
        {
            target.cX = (int)Math.Round(target.X + target.Width / 2.0);
            target.cY = (int)Math.Round(target.Y + target.Height / 2.0);
            return target;
        }

        /// <summary>
        /// Builds the frame back to front: black, background, then wobblies from last to first, so
        /// index 0 ends on top. While wobbling, each wobblie's spring is advanced and its slices
        /// drawn; otherwise its target overlay is drawn. The menu goes last, then Flip shows the
        /// frame.
        /// </summary>
        private void DrawScreen()
        {
            this.Display.BackBuffer.FillRect(Color.Black);
            if (this.bmpBG != null)
            {
                this.Display.BackBuffer.BltFast(0, 0, bmpBG);
            }
            if (this.wobblies != null)
            {
                for (int wobblieIdx = wobblies.Count; wobblieIdx > 0; wobblieIdx--)
                {
                    Wobblie wobblie = wobblies[wobblieIdx-1];
                    if (wobblingStarted)
                    {
                        this.Wobble(wobblie);
                        this.DrawSlices(wobblie.Slices);
                    }
                    if (!wobblingStarted && wobblie.Target != null)
                    {
                        this.DrawTarget(wobblie.Target);
                    }
                }
            }
            this.DrawMenu();
            this.Display.Flip();
        }

        private void InitWobbler()
        {
            WobbleTarget target;
            double width;
            double height;
            int sliceCnt;
            int i;
            double x;
            double y;
            if (this.wobblies != null)
            {
                foreach (Wobblie wobblie in this.wobblies)
                {
                    target = wobblie.Target;
                    width = target.Width;
                    height = target.Height;
                    // Half the larger side, capped at maxSliceCnt; a 100 by 100 target gives 50,
                    // so 15 slices.
                    sliceCnt = width >= height ? (int)width / 2 : (int)height / 2;
                    if (sliceCnt > this.maxSliceCnt)
                    {
                        sliceCnt = this.maxSliceCnt;
                    }
                    // Allocated before GetSlice runs, because GetSlice divides by Slices.Length.
                    wobblie.Slices = new WobbleImage[sliceCnt];
                    // Slices are cut from a surface made from bmpBG, which is disposed once this
                    // wobblie's slices are built.
                    using (GapiSurface bmpSrc = new GapiSurface(this.bmpBG))
                    {
                        for (i = sliceCnt - 1; i >= 0; i--)
                        {
                            wobblie.Slices[i] = new WobbleImage();
                            // slices[i] gets GetSlice index sliceCnt-i-1, so the last slice is
                            // full size and slices[0] is the smallest, innermost one.
                            wobblie.Slices[i].GapiImage = GetSlice(bmpSrc, wobblie, sliceCnt - i - 1);
                            x = target.X + (target.Width - wobblie.Slices[i].GapiImage.Width) / 2.0;
                            y = target.Y + (target.Height - wobblie.Slices[i].GapiImage.Height) / 2.0;
                            wobblie.Slices[i].X = x < 0 ? 0 : x;
                            wobblie.Slices[i].Y = y < 0 ? 0 : y;
                        }
                    }
                    // The innermost slice's starting position becomes the rest point that Wobble
                    // and StretchWobblie measure from, and the velocity starts at zero.
                    wobblie.X0 = (int)Math.Round(wobblie.Slices[0].X, 0);
                    wobblie.Y0 = (int)Math.Round(wobblie.Slices[0].Y, 0);
                    wobblie.dX = 0.0;
                    wobblie.dY = 0.0;
                }
            }
        }

        /// <summary>
        /// Each slice is an ellipse-sized rectangle with half-width sqrt(hw² − (index·segm)²), and
        /// the height keeps the target's aspect. Example: for 100 by 100 with 15 slices, segm is
        /// about 3.33. Index 0 gives 100 px and index 14 gives about 36 px. The rectangle is then
        /// clamped to the screen.
        /// </summary>
        private GapiSurface GetSlice(GapiSurface bmpSrc, Wobblie wobblie, int index)
        {
            WobbleTarget trg = wobblie.Target;
            double width = trg.Width;
            double height = trg.Height;
            double hWidth = width / 2.0;
            double segm = hWidth / wobblie.Slices.Length;
            double jWidth = Math.Sqrt(hWidth * hWidth - index * segm * (index * segm));
            double jHeight = height * jWidth / width;
            int zW = (int)Math.Round(jWidth * 2);
            int zH = (int)Math.Round(jHeight * 2);
            int zX = (int)Math.Round(trg.X + (width - zW) / 2.0);
            int zY = (int)Math.Round(trg.Y + (height - zH) / 2.0);
            zX = (zX < 0 ? 0 : zX);
            zY = (zY < 0 ? 0 : zY);
            zW = (zX + zW > screenWidth ? screenWidth - zX : zW);
            zH = (zY + zH > screenHeight ? screenHeight - zY : zH);

            GapiSurface sliceBmp = new GapiSurface(zW, zH, CreateSurfaceOptions.SystemMemoryStorage);
            // Filled with magenta and keyed on it; DrawSlices blits with SourceColorKey, so the
            // magenta parts are skipped and the slice keeps the target's shape.
            sliceBmp.FillRect(Color.Magenta);
            GDRect slice = new GDRect(0, 0, zW, zH);
            using (GapiSurface sliceMsk = new GapiSurface(zW, zH, CreateSurfaceOptions.SystemMemoryStorage))
            {
                // The mask is the part of the target alpha image recorded in ClipBounds by
                // DrawTarget, scaled to the slice size, so the target must have been drawn before
                // wobbling starts.
                sliceMsk.Blt(slice, this.bmpTargetAlpha, wobblie.Target.ClipBounds);
                GDRect zSlice = new GDRect(zX, zY, zX + zW, zY + zH);
                sliceBmp.ColorKey = Color.Magenta;
                sliceBmp.AlphaBltFast(0, 0, bmpSrc, zSlice, sliceMsk, slice, 0xFF);
            }
            return sliceBmp;
        }

        /// <summary>
        /// The slices must exist before the flag is set, because Wobble and DrawSlices read them.
        /// </summary>
        private void StartWobble()
        {
            InitWobbler();
            this.wobblingStarted = true;
        }

        /// <summary>
        /// The wobblies stay in the list, so their targets are drawn again in editing mode.
        /// </summary>
        private void StopWobble()
        {
            this.wobblingStarted = false;
            DisposeWobblies();
        }

        /// <summary>
        /// The innermost slice is a damped spring pulled toward the target centre. Example with
        /// tempo 0.2: centred 10 px right and at rest, it gets (0 + (−10)(0.2))(0.99) = −1.98, so
        /// it moves about 2 px left. While dragging, the spring is skipped and the slice stays
        /// where StretchWobblie put it.
        /// </summary>
        private void Wobble(Wobblie wobblie)
        {
            WobbleImage[] slices = wobblie.Slices;
            double x0 = wobblie.X0;
            double y0 = wobblie.Y0;
            if (!dragging)
            {
                double dX = wobblie.dX;
                double dY = wobblie.dY;
                dX = (dX + (wobblie.Target.cX - (slices[0].X + slices[0].GapiImage.Width / 2)) * this.tempo) * this.wobble;
                dY = (dY + (wobblie.Target.cY - (slices[0].Y + slices[0].GapiImage.Height / 2)) * this.tempo) * this.wobble;
                wobblie.dX = dX;
                wobblie.dY = dY;

                slices[0].X = slices[0].X + dX;
                slices[0].Y = slices[0].Y + dY;
            }
            int sliceCnt = slices.Length;
            // Each slice sits on the line from the rest point to the innermost slice: j 0 follows
            // fully, and the largest, j sliceCnt−1, moves 1/sliceCnt of the way. The width
            // difference keeps each slice centred on its point.
            for (int i = 1; i <= sliceCnt; i++)
            {
                int j = sliceCnt - i;
                slices[j].X = x0 - (x0 - slices[0].X) * i / sliceCnt - (slices[j].GapiImage.Width - slices[0].GapiImage.Width) / 2;
                slices[j].Y = y0 - (y0 - slices[0].Y) * i / sliceCnt - (slices[j].GapiImage.Height - slices[0].GapiImage.Height) / 2;
            }
        }

        /// <summary>
        /// Draws the largest slice first, so the smaller inner ones land on top, and clips parts
        /// off the screen.
        /// </summary>
        private void DrawSlices(WobbleImage[] slices)
        {
            int sliceCnt = slices.Length;
            for (int i = sliceCnt - 1; i >= 0; i--)
            {
                int srcX = (int)Math.Round(slices[i].X);
                int srcY = (int)Math.Round(slices[i].Y);
                // Example: a slice at X −5 gives mX 5, so its first 5 columns are skipped and it
                // is drawn at 0.
                int mX = srcX < 0 ? -srcX : 0;
                int mY = srcY < 0 ? -srcY : 0;
                srcX = (srcX < 0 ? 0 : srcX);
                srcY = (srcY < 0 ? 0 : srcY);
                int wX = srcX + slices[i].GapiImage.Width > this.screenWidth ? srcX + slices[i].GapiImage.Width - this.screenWidth : 0;
                int hY = srcY + slices[i].GapiImage.Height > this.screenHeight ? srcY + slices[i].GapiImage.Height - this.screenHeight : 0;
                BltFastFX fx = new BltFastFX();
                this.Display.BackBuffer.BltFast(srcX, srcY, slices[i].GapiImage, new GDRect(mX, mY, slices[i].GapiImage.Width - wX, slices[i].GapiImage.Height - hY), BltFastOptions.SourceColorKey, ref fx);
            }
        }

        /// <summary>
        /// Tests the target rectangle from editing time, not the current slice position. Sets
        /// draggedWobblie on a hit and clears it on a miss.
        /// </summary>
        private bool ManageWobblie(Wobblie wobblie, int mX, int mY)
        {
            if (wobblie != null)
            {
                WobbleTarget target = wobblie.Target;
                if ((mX >= target.X) && (mX <= (target.X + target.Width)) && (mY >= target.Y) && (mY <= (target.Y + target.Height)))
                {
                    draggedWobblie = wobblie;
                    return true;
                }
            }
            draggedWobblie = null;
            return false;
        }

        /// <summary>
        /// Moves only the innermost slice; Wobble places the rest. Index 0, or a null first
        /// wobblie, centres it on the point. The others keep the same offset from the first
        /// wobblie's innermost slice that their targets have. It is then clamped: with X0 50, a
        /// newX of 70 gives 57 and a newX of 45 stays 45.
        /// </summary>
        private void StretchWobblie(Wobblie firstWobblie, Wobblie currentWobblie, int currentWobblieIndex, int mX, int mY)
        {
            // Wobblies without slices are skipped.
            if (currentWobblie.Slices != null && currentWobblie.Slices.Length > 0)
            {
                WobbleImage firstWobblieImage = firstWobblie != null ? firstWobblie.Slices[0] : null;
                WobbleImage currentWobblieImage = currentWobblie.Slices[0];
                double newX = currentWobblieImage.X;
                double newY = currentWobblieImage.Y;
                if (currentWobblieIndex == 0 || firstWobblie == null)
                {
                    newX = mX - currentWobblieImage.GapiImage.Width / 2;
                    newY = mY - currentWobblieImage.GapiImage.Height / 2;
                }
                else
                {
                    newX = firstWobblieImage.X - (firstWobblie.Target.X - currentWobblie.Target.X);
                    newY = firstWobblieImage.Y - (firstWobblie.Target.Y - currentWobblie.Target.Y);
                }
                double dX = newX - currentWobblie.X0;
                currentWobblieImage.X = Math.Abs(dX) > this.maxHStretch ? currentWobblie.X0 + Math.Sign(dX) * this.maxHStretch : newX;
                double dY = newY - currentWobblie.Y0;
                currentWobblieImage.Y = Math.Abs(dY) > this.maxVStretch ? currentWobblie.Y0 + Math.Sign(dY) * this.maxVStretch : newY;
            }
        }

        /// <summary>
        /// Disposes every wobblie but leaves it in the list.
        /// </summary>
        private void DisposeWobblies()
        {
            if (this.wobblies != null)
            {
                foreach (Wobblie wobblie in this.wobblies)
                {
                    if (wobblie != null)
                    {
                        wobblie.Dispose();
                    }
                }
            }
        }

        private void DisposeBitmaps()
        {
            if (this.bmpBG != null)
            {
                this.bmpBG.Dispose();
            }
            if (this.bmpTarget != null)
            {
                this.bmpTarget.Dispose();
            }
            if (this.bmpTargetAlpha != null)
            {
                this.bmpTargetAlpha.Dispose();
            }
        }

        /// <summary>
        /// Calls GapiDraw.Dispose after the display is disposed.
        /// </summary>
        private void DisposeDisplay()
        {
            if (this.Display != null)
            {
                this.Display.Dispose();
                GapiDraw.Dispose();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGapiWobble));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timer1
            // 
            this.timer1.Interval = 40;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmGapiWobble
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "frmGapiWobble";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
        #endregion

    }
}
