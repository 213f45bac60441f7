namespace Wobble.Mobile {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using GapiDrawNet;
    using System.IO;

    /// <summary>
    /// Image album
    /// </summary>
    public class frmAlbum : Form {
        private IContainer components;

        private Timer timer1;

        /// <summary>
        /// The album surface holds the whole thumbnail grid and can be taller than the form. The
        /// screen shows a form-high window of it starting at the scroll offset.
        /// </summary>
        private GapiDisplay Display;
        private GapiSurface bmpAlbum;

        public string SelectedImage { get; set; }

        private string imagesFolderPath;
        private string bckgsFolderPath;
        private DirectoryInfo dirInfo;
        private List<FileInfo> files;
        /// <summary>
        /// Index of the next file whose real picture still has to replace its placeholder. Each
        /// timer tick loads at most one.
        /// </summary>
        private int fileIndex;
        /// <summary>
        /// top is the scroll offset once a drag ends. topTmp is the offset while dragging and
        /// becomes top on pen up.
        /// </summary>
        private int top, topTmp;
        /// <summary>
        /// Pen-down point. It is the origin of the drag delta and also the point the tap hit test
        /// uses.
        /// </summary>
        private int mX, mY;
        private int imgSize;
        private bool dragging;
        /// <summary>
        /// Set once the pen leaves the pen-down point, so a drag is told from a tap also where the
        /// album is too short to scroll.
        /// </summary>
        private bool moved;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmAlbum"/> class.
        /// </summary>
        public frmAlbum()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The album takes the screen's working area, as the phone's shell shows a dialog.
            this.Bounds = Screen.PrimaryScreen.WorkingArea;

            this.Display = new GapiDisplay();
            this.Display.OpenDisplay(OpenDisplayOptions.GX_FULLSCREEN, this.Handle, this.Width, this.Height);

            this.imagesFolderPath = Common.GetResolutionImagesFolderPath(Common.GetResolution(this.Display.DisplayMode));
            this.bckgsFolderPath = Path.Combine(Common.GetRootFolderPath(), "Backgrounds");

            this.InitAlbum();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Suppresses painting of the background.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            this.dragging = true;
            this.moved = false;
            this.mX = e.X;
            this.mY = e.Y;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A pen moves only while it is down, but a mouse also moves with no button pressed.
            if (this.dragging) {
                this.MoveAlbum(e.X, e.Y);
                this.moved = this.moved || e.X != this.mX || e.Y != this.mY;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            this.dragging = false;
            this.top = this.topTmp;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // Only a tap picks: a press on the album that did not move. Click comes before
            // MouseUp, so dragging still tells whether the press was on the album; the release of
            // the tap that opened the album, whose press was on the main form, is no tap.
            // SelectedImage can be null, with OK still returned, when there are no files or the
            // tap falls past the last thumbnail or right of the third column.
            if (this.dragging && !this.moved) {
                this.SelectedImage = this.GetImage(this.mX, this.mY);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // The timer runs only while the form has focus, so loading and drawing pause when it
            // loses focus.
            this.timer1.Enabled = true;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.timer1.Enabled = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Stop ticks before the surfaces they draw on are disposed.
            this.timer1.Enabled = false;
            this.DisposeBitmaps();

            if (this.Display != null) {
                this.Display.CloseDisplay();
                this.Display.Dispose();
            }

            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private methods

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 40;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmAlbum
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmAlbum";
            this.Text = "Select picture";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs every 40 ms, about 25 times a second. Order matters: the new thumbnail is drawn at
        /// top, a drag view at topTmp overwrites it, then the scroller goes on top before Flip.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            // Stays null when the folder is missing or has no files, so nothing is ever drawn.
            if (this.bmpAlbum == null) {
                return;
            }

            this.DrawImageInAlbum();
            this.DrawAlbum();
            this.DrawScroller();
            this.Display.Flip();
        }

        private void InitAlbum() {
            if (Directory.Exists(this.bckgsFolderPath)) {
                this.dirInfo = new DirectoryInfo(this.bckgsFolderPath);
                FileInfo[] fi = this.dirInfo.GetFiles();

                if (fi.Length > 0) {
                    this.files = new List<FileInfo>();
                    for (int i = 0; i < fi.Length; i++) {
                        // The extension is matched in any case: .JPG is listed as well as .jpg.
                        string extension = fi[i].Extension.ToLowerInvariant();
                        if ((extension == ".jpg") ||
                            (extension == ".jpeg") ||
                            (extension == ".png") ||
                            (extension == ".bmp")) {
                            this.files.Add(fi[i]);
                        }
                    }

                    string resolutionText = Common.GetResolution(this.Display.DisplayMode).ToString();

                    // The placeholder's width sets the cell size for every thumbnail, and every
                    // cell starts out showing it.
                    using (GapiSurface bmpImage = new GapiSurface(Path.Combine(this.imagesFolderPath, string.Format("Loading{0}.png", resolutionText)),
                        CreateSurfaceOptions.GX_FRAMEBUFFER)) {

                        this.imgSize = bmpImage.Width;

                        // Rounds up to whole rows of three. 7 files give 3 rows.
                        int rowsCount = this.files.Count / 3;
                        if (this.files.Count % 3 > 0) {
                            rowsCount++;
                        }

                        // 8 px top margin, imgSize + 7 per row, plus 1. With imgSize 70 and 3
                        // rows: 8 + 231 + 1 = 240. The surface is never shorter than the form, so
                        // the scroll limit stays at or above zero.
                        int yImgs = 8 + (rowsCount * (this.imgSize + 7)) + 1;

                        this.bmpAlbum = new GapiSurface(this.Width,
                            yImgs < this.Height ? this.Height : yImgs,
                            CreateSurfaceOptions.GX_FRAMEBUFFER);

                        bmpAlbum.FillRect(Color.White);

                        for(int i = 0; i < files.Count; i++) {
                            this.AddImage(bmpImage, i);
                        }
                    }

                    this.Display.BackBuffer.BltFast(0, 0, this.bmpAlbum,
                        new GDRect(0, 0, this.bmpAlbum.Width, this.Height));
                    this.Display.Flip();
                }
            }
        }

        /// <summary>
        /// Draws an image into its cell of the album.
        /// </summary>
        /// <param name="bmpImage"></param>
        /// <param name="index"></param>
        private void AddImage(GapiSurface bmpImage, int index) {
            // With imgSize 70, columns start at x 8, 84 and 161. Rows follow the same rule.
            int rowNum = index / 3;
            int colNum = index - (rowNum * 3);

            int x = (colNum * (this.imgSize + 7)) + (colNum > 0 ? 7 : 8);
            int y = (rowNum * (this.imgSize + 7)) + (rowNum > 0 ? 7 : 8);

            GDRect srcRect = new GDRect(0, 0, bmpImage.Width, bmpImage.Height);

            // Crops to a centred square. Portrait and square pictures are always cropped.
            // Landscape ones are cropped only when taller than a cell, otherwise the whole picture
            // is fitted into it. 640x480 gives a source of 80..560.
            if (srcRect.Width > srcRect.Height) {
                if (srcRect.Height > this.imgSize) {
                    srcRect.Left = (srcRect.Width - srcRect.Height) / 2;
                    srcRect.Right = srcRect.Left + srcRect.Height;
                }
            }
            else {
                srcRect.Top = (srcRect.Height - srcRect.Width) / 2;
                srcRect.Bottom = srcRect.Top + srcRect.Width;
            }

            this.bmpAlbum.Blt(new GDRect(x, y, x + this.imgSize, y + this.imgSize), bmpImage, srcRect);
        }

        /// <summary>
        /// Returns the path of the image at the given position.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private string GetImage(int x, int y) {
            if (this.files == null) {
                return null;
            }

            // Screen y plus the scroll offset gives the album y. With imgSize 70, album y 160 and
            // x 100, that is row 2, column 1, index 7.
            int albumY = this.top + y;
            
            int rowNum = albumY / (this.imgSize + 7);
            int colNum = x / (this.imgSize + 7);

            int selIndex = (rowNum * 3) + colNum;

            if (colNum < 3 && selIndex < files.Count) {
                return this.files[selIndex].FullName;
            }
            else {
                return null;
            }
        }

        private void DrawImageInAlbum() {
            if (this.fileIndex < this.files.Count) {
                FileInfo fi = this.files[this.fileIndex];
                try {
                    using (GapiSurface bmpImage = new GapiSurface(fi.FullName, GapiDrawNet.CreateSurfaceOptions.GX_FRAMEBUFFER)) {
                        this.AddImage(bmpImage, this.fileIndex);
                        // Redraws the visible window at the committed offset so the new thumbnail
                        // shows.
                        this.Display.BackBuffer.BltFast(0, 0, this.bmpAlbum, new GDRect(0, this.top, this.Width, this.top + this.Height));
                    }
                }
                catch (Exception) {
                    // A picture that can't be loaded keeps its placeholder.
                }
                this.fileIndex++;
            }
        }

        private void MoveAlbum(int x, int y) {
            if (this.bmpAlbum == null) {
                return;
            }

            // Dragging up scrolls down. The result is clamped to 0..(album height − form height).
            int tmpDiff = this.mY - y;
            this.topTmp = this.top + tmpDiff;
            this.topTmp = this.topTmp < 0 ? 0 : this.topTmp;
            this.topTmp = (this.topTmp + this.Height) > this.bmpAlbum.Height ? this.bmpAlbum.Height - this.Height : this.topTmp;
        }

        private void DrawAlbum() {
            if (this.dragging) {
                this.Display.BackBuffer.BltFast(0, 0, this.bmpAlbum, new GDRect(0, this.topTmp, this.Width, topTmp + this.Height));
            }
        }

        private void DrawScroller() {
            // Maps the album height onto a track of Height − 2 px. With Height 294 and album 584,
            // p is 0.5, the thumb is 146 px, and at topTmp 292 it starts at y 147.
            double p = (double)(this.Height - 2) / this.bmpAlbum.Height;
            double y = p * this.topTmp + 1.0;
            double height = p * (this.Height - 2);

            this.Display.BackBuffer.FillRect(new Rectangle(this.Width - 7, (int)y, 6, (int)height), Color.Gray);
        }

        private void DisposeBitmaps() {
            if (this.bmpAlbum != null) {
                this.bmpAlbum.Dispose();
            }
        }

        private int GetImageSize() {
            WobbleResolutions res = Common.GetResolution(this.Display.DisplayMode);

            int size = 150;
            switch (res) {
                case WobbleResolutions.QVGA:
                    size = 70;
                    break;
                case WobbleResolutions.WQVGA:
                    size = 150;
                    break;
                case WobbleResolutions.VGA:
                    size = 150;
                    break;
                case WobbleResolutions.WVGA:
                default:
                    size = 150;
                    break;
            }

            return size;
        }

        #endregion
    }
}
