/*
 * Shows a full-screen info form with a logo, a version line and a scrolling list of supporters and
 * credits. The first paint measures the fonts and builds one off-screen bitmap tall enough for
 * both lists, with centered headers and lines. Every paint then copies a window of that bitmap,
 * starting at scrollY, into the area below the version label. Each paint also moves scrollY by
 * increment and reverses its direction near either end, so the text moves back and forth. The 40
 * ms timer only triggers repaints and runs while the form has focus and the bitmap is taller than
 * the view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Wobble.Mobile
{
    public class frmInfo : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pLogo;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Each entry is one centered line, and " " entries make blank rows; the bitmap height is
        /// computed from credits.Length, so adding lines needs no other change.
        /// </summary>
        private string[] credits = new string[] { 
            "1800PocketPC.com",
            " ",
            "Jan Example", 
            "from Develant.com", 
            "for his GapiDraw lib", 
            " ", 
            "Developer of GapiDrawNet",
            ".net wrapper around GapiDraw",
            " ", 
            "Sam Sample", 
            "for his Sensor API", 
            " ",            
            "Guys @ CodeProject",
            "whose articles helped a lot",
            " ",
            "and everybody else", 
            "who contributed to the cause"
        };
        /// <summary>
        /// supporters[0] is measured for the line height of both lists, so this array must not be
        /// empty or the first paint throws.
        /// </summary>
        private string[] supporters = new string[] { 
            "1800PocketPC.com",
            "GapiDraw.net",
        };

        /// <summary>
        /// True until the first paint has built bmpCredits; later paints only copy from it.
        /// </summary>
        private bool initForm = true;
        /// <summary>
        /// Pixels scrollY moves per paint, either +1 or -1; its sign flips at each end of the
        /// scroll.
        /// </summary>
        private int increment = 1;
        /// <summary>
        /// Bitmap row shown at the top of the view area.
        /// </summary>
        private int scrollY = 0;
        private System.Drawing.Bitmap bmpCredits;
        /// <summary>
        /// Set by a press on the form. The release of the tap that opened the screen, whose press
        /// was on the main form, raises Click too, and must not close it.
        /// </summary>
        private bool pressed = false;

        private System.ComponentModel.IContainer components;

        public frmInfo()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void frmInfo_Click(object sender, System.EventArgs e)
        {
            if (this.pressed)
            {
                // Stops the timer before closing, so no tick calls Refresh on the form as it
                // closes.
                this.timer1.Enabled = false;
                this.Close();
            }
        }

        private void frmInfo_Load(object sender, System.EventArgs e)
        {
            // The screen's size, as the phone's shell gives a maximized form before its load.
            this.Bounds = Screen.PrimaryScreen.Bounds;

            // Sizes scale with the screen width and the logo is centered (0.3 + 0.4 + 0.3); at
            // width 240 this gives width 96, left 72 and height 60.
            this.pLogo.Width = (int)(this.Width * 0.4);
            this.pLogo.Left = (int)(this.Width * 0.3);
            this.pLogo.Height = (int)(this.Width * 0.25);

            // At width 240 the gap is 3 pixels (0.0125 × 240).
            this.lblVersion.Top = this.pLogo.Bottom + (int)(this.Width * 0.0125);
            this.lblVersion.Width = this.Width;

            this.lblVersion.Text = "by SolleNo\nv" + Assembly.GetExecutingAssembly().GetName().Version.ToString();            
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // Runs once, after Load has set the final form size, which the bitmap width and all
            // gaps depend on.
            if (initForm)
            {
                // Draw Background
                SolidBrush bgBrush = new SolidBrush(Color.Black);
                g.FillRectangle(bgBrush, new Rectangle(0, 0, this.Width, this.Height));
                bgBrush.Dispose();
                                             
                // Calculate height of Credits Bitmap
                int calcHeight = 0;

                Font measureFnt = new Font(System.Drawing.FontFamily.GenericSansSerif, 10, FontStyle.Bold);
                SizeF sc = g.MeasureString("Supported by:", measureFnt);
                measureFnt.Dispose();

                // headerHeight comes from a 10-point bold measurement, while headers are drawn at
                // 11 points; lineHeight comes from the same 9-point font the lines use.
                int headerHeight = (int)sc.Height;
                measureFnt = new Font(System.Drawing.FontFamily.GenericSansSerif, 9, FontStyle.Regular);
                int lineHeight = (int)g.MeasureString(supporters[0], measureFnt).Height;
                // At width 240 the gaps are 1, 0 and 6 pixels (0.00625, 0.003125 and 0.025 ×
                // width, truncated), so the sum below is 10 + header + 1 + line×2 + 6 + header + 1
                // + line×17; the drawing code repeats these terms, so the last credit line ends at
                // the bitmap's bottom.
                measureFnt.Dispose();

                // Top Spacing..
                calcHeight = 10 + 
                    // Supported by:
                    headerHeight + (int)(this.Width * 0.00625) + (lineHeight + (int)(this.Width * 0.003125)) * supporters.Length +
                    (int)(this.Width * 0.025) +
                    // Credits
                    headerHeight + (int)(this.Width * 0.00625) + (lineHeight + (int)(this.Width * 0.003125)) * credits.Length;


                // Setup the Credits graphics
                this.bmpCredits = new Bitmap(this.Width, calcHeight);
                Graphics cG = Graphics.FromImage(bmpCredits);                
                // A new desktop bitmap is transparent, not black as on the phone, and each frame
                // must cover the one before.
                cG.Clear(Color.Black);

                // draw Supported by
                Font fnt;
                SolidBrush txtBrush;
                int top;
                int spacing;
                SizeF s;
                int left;
                
                // .. y-position for header               
                top = 10;

                fnt = new Font(
                    System.Drawing.FontFamily.GenericSansSerif,
                    11,
                    FontStyle.Bold);

                txtBrush = new SolidBrush(Color.SkyBlue);
                
                s = cG.MeasureString("Supported by:", fnt);
                // Centers the text: half of the leftover width on each side.
                left = (int)((this.Width - s.Width) / 2);
                
                cG.DrawString("Supported by:", fnt, txtBrush, left, top);
                
                // < draw Supporters
                fnt.Dispose();
                txtBrush.Dispose();

                // line styling
                fnt = new System.Drawing.Font(
                    System.Drawing.FontFamily.GenericSansSerif,
                    9,
                    FontStyle.Regular);

                txtBrush = new System.Drawing.SolidBrush(Color.White);

                // .. y-position for line
                top = 10 + 
                    headerHeight + 
                    (int)(this.Width * 0.00625);                

                // .. spacing between lines
                spacing = lineHeight + 
                    (int)(this.Width * 0.003125);

                // Line i is drawn at top + spacing×i, the same rows counted in calcHeight.
                for (int i = 0; i < supporters.Length; i++)
                {                                        
                    s = cG.MeasureString(supporters[i], fnt);
                    left = (int)((this.Width - s.Width) / 2);

                    cG.DrawString(supporters[i], fnt, txtBrush,
                          left, (top + (spacing * i)));
                }                

                // draw Credits

                // header styling
                fnt.Dispose();
                txtBrush.Dispose();
                fnt = new System.Drawing.Font(
                    System.Drawing.FontFamily.GenericSansSerif,
                    11,
                    FontStyle.Bold);

                txtBrush = new System.Drawing.SolidBrush(Color.SkyBlue);

                // .. y-position for header               
                top = top +  
                    (spacing * supporters.Length) + 
                    (int)(this.Width * 0.025);

                // top has moved past all supporter rows plus the 0.025 × width gap, matching
                // calcHeight.
                s = cG.MeasureString("Credits:", fnt);
                left = (int)((this.Width - s.Width) / 2);

                cG.DrawString("Credits:", fnt, txtBrush, left, top);

                // < draw Credits
                fnt.Dispose();
                txtBrush.Dispose();

                // line styling
                fnt = new System.Drawing.Font(
                    System.Drawing.FontFamily.GenericSansSerif,
                    9,
                    FontStyle.Regular);

                txtBrush = new System.Drawing.SolidBrush(Color.White);

                // .. y-position for line
                top =  top +
                    headerHeight + 
                    (int)(this.Width * 0.00625);

                // .. spacing between lines
                spacing = lineHeight + 
                    (int)(this.Width * 0.003125);

                // Same row layout as the supporters, starting below the Credits header.
                for(int i=0;i<credits.Length;i++)
                {                    
                    s = cG.MeasureString(credits[i], fnt);
                    left = (int)((this.Width - s.Width) / 2);

                    cG.DrawString(credits[i], fnt, txtBrush,
                        left, (top + (spacing * i)));
                }                                
                fnt.Dispose();
                txtBrush.Dispose();
                cG.Dispose();

                initForm = false;
            }            

            // The scrolling view starts below the version label plus a gap of 0.025 × width (6
            // pixels at width 240) and runs to the bottom of the form.
            int viewTop = this.lblVersion.Bottom + (int)(this.Width * 0.025);
            int viewHeight = this.Height - viewTop;

            // The source height equals viewHeight, so the copy is 1:1 with no stretching.
            Rectangle srcRect = new Rectangle( 
                0, this.scrollY, 
                this.bmpCredits.Width, this.Height - viewTop);

            Rectangle destRect = new Rectangle(
                0, viewTop, 
                this.Width, viewHeight); 
                
            g.DrawImage(this.bmpCredits, destRect, srcRect, GraphicsUnit.Pixel);

            this.scrollY = this.scrollY + increment;

            // Example: with bitmap height 400 and viewHeight 200, moving down flips once 400 −
            // scrollY < 100, at scrollY 301; moving up flips at −1. So the bottom half of the view
            // is never left empty for long.
            if (this.bmpCredits.Height - this.scrollY < viewHeight / 2 || this.scrollY < 0)
            {
                this.increment = -this.increment;
            }

            // Starts the animation only when the content is taller than the view; otherwise the
            // credits stay still after the first paint.
            if (this.bmpCredits.Height > viewHeight)
            {
                this.timer1.Enabled = true;
            }
        }
        
        /// <summary>
        /// Left empty so the form is not erased before each copy; the first paint fills black
        /// itself, and the copy covers the view area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        { /* do nothing.. */ }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Marks that a press landed on this form, so the following Click may close it.
            this.pressed = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus (e);
            
            int viewTop = this.lblVersion.Bottom + (int)(this.Width * 0.025);
            int viewHeight = this.Height - viewTop;

            // The null check covers focus arriving before the first paint has built the bitmap;
            // this restarts scrolling on return.
            if (this.bmpCredits != null && this.bmpCredits.Height > viewHeight)
            {
                this.timer1.Enabled = true;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus (e);

            // Stops scrolling while another window is active; OnGotFocus resumes it.
            this.timer1.Enabled = false;
        }

        protected override void Dispose( bool disposing )
        {
            // The bitmap is released whether or not disposing is true.
            if(this.bmpCredits != null)
                this.bmpCredits.Dispose();

            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Refresh repaints at once, and each repaint moves the text one pixel, so at the 40 ms
            // interval it scrolls 25 pixels per second.
            this.Refresh();
        }

        /// <summary>
        /// Lays the form out for a 240-pixel width; Load then rescales the logo and version label
        /// to the real screen width.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmInfo ) );
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pLogo = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.FromArgb( ( (System.Byte)( 64 ) ), ( (System.Byte)( 64 ) ), ( (System.Byte)( 64 ) ) );
            this.label1.Font = new System.Drawing.Font( "Tahoma", 12F, System.Drawing.FontStyle.Regular );
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point( 0, 3 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 240, 20 );
            this.label1.Text = "hdWobble Info";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb( ( (System.Byte)( 64 ) ), ( (System.Byte)( 64 ) ), ( (System.Byte)( 64 ) ) );
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 240, 27 );
            // 
            // pLogo
            // 
            this.pLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pLogo.Image = ( (System.Drawing.Image)( resources.GetObject( "pLogo.Image" ) ) );
            this.pLogo.Location = new System.Drawing.Point( 68, 33 );
            this.pLogo.Name = "pLogo";
            this.pLogo.Size = new System.Drawing.Size( 100, 55 );
            this.pLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblVersion
            // 
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point( 0, 94 );
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size( 240, 28 );
            this.lblVersion.Text = "by SolleNo\r\nv0.0.0.0";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 40;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size( 240, 749 );
            this.ControlBox = false;
            this.Controls.Add( this.lblVersion );
            this.Controls.Add( this.pLogo );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.panel1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point( 0, 0 );
            this.MinimizeBox = false;
            this.Name = "frmInfo";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler( this.frmInfo_Load );
            this.Click += new System.EventHandler( this.frmInfo_Click );
            this.ResumeLayout( false );

        }

    }    
}
