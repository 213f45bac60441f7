/*
 * Runs the whole program through its forms. Some tests run Program.Main and inspect the first form
 * it shows; others drive a Phone built on the main form with taps, drags, ticks, menu taps and
 * sensor-file writes. Each then checks form fields by name and screen pixels. The sensor tests
 * write tilt readings into the file that Phone.WithSensor names and delete it at the end. The
 * vibrator is checked through its Status, or through the "LED:" lines it writes to standard
 * output.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GapiDrawNet;
using Sensors;
using Xunit;

namespace Wobble.Mobile.Tests
{
    /// <summary>
    /// One test for each job in ../shared/jobs.md, in its order, through the forms as the program
    /// joins them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The colour that the logo's pixels and a background with no picture are expected to show.
        /// </summary>
        private static readonly Color Logo = Color.FromArgb(0x10, 0x20, 0x60);

        /// <summary>
        /// Blends like GapiSurface.Blend, per channel with integer division: white over red at 0xA0
        /// gives R = (255*160 + 255*95) / 255 = 255 and G = B = (255*160 + 0*95) / 255 = 160.
        /// </summary>
        private static Color Mix(Color top, Color under, int opacity)
        {
            return Color.FromArgb((top.R * opacity + under.R * (255 - opacity)) / 255, (top.G * opacity + under.G * (255 - opacity)) / 255, (top.B * opacity + under.B * (255 - opacity)) / 255);
        }

        /// <summary>
        /// Runs Program.Main and hands the form it shows to act inside its loop, until act returns
        /// true.
        /// </summary>
        private static void RunProgram(Func<frmGapiWobble, bool> act)
        {
            // Main is called by reflection with a null target, since it is static.
            Reach.WhileOpen<frmGapiWobble>(act, delegate { Reach.Call(null, typeof(Program), "Main"); });
        }

        [Fact]
        public void StartShowsTheLogoCentredOnBlackAndTheMenuButton()
        {
            Rectangle bounds = Rectangle.Empty;
            WobbleResolutions resolution = WobbleResolutions.WVGA;
            GapiSurface background = null;
            WobbleMenuButton menuButton = null;
            // The background is copied with the surface copy constructor so that it can still be
            // checked after the program has closed; the delegate returns true only once the form
            // fills the screen.
            RunProgram(delegate(frmGapiWobble form)
            {
                bounds = form.Bounds;
                resolution = Reach.Field<WobbleResolutions>(form, typeof(frmGapiWobble), "resolution");
                background = new GapiSurface(Reach.Field<GapiSurface>(form, typeof(frmGapiWobble), "bmpBG"));
                menuButton = Reach.Field<WobbleMenu>(form, typeof(frmGapiWobble), "menu").MenuButton;
                // The shell places the form a moment after it shows.
                return bounds == Screen.PrimaryScreen.Bounds;
            });

            Assert.Equal(Screen.PrimaryScreen.Bounds, bounds);
            // The 240x320 test screen selects QVGA images.
            Assert.Equal(WobbleResolutions.QVGA, resolution);
            // The 160x100 logo is not scaled up: it lies at 40..199, 110..209.
            Assert.Equal(Logo.ToArgb(), Reach.Pixel(background, 40, 110).ToArgb());
            Assert.Equal(Logo.ToArgb(), Reach.Pixel(background, 199, 209).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 39, 110).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 40, 210).ToArgb());
            // The taps at 21, 299 in the other tests land 15 px into this button.
            Assert.Equal(new[] { 6, 284 }, new[] { menuButton.X, menuButton.Y });
        }

        [Fact]
        public void MenuButtonOpensAndClosesTheMenuWithItsButtonStates()
        {
            using (Phone phone = new Phone())
            {
                // The tap opens the menu; the Tick redraws the screen before its pixels are read.
                phone.Tap(21, 299);
                phone.Tick();
                Assert.True(phone.Get<bool>("menuVisible"));
                // Exit enabled, add disabled, the menu button pressed.
                Assert.Equal(Color.FromArgb(0x80, 0x80, 0x80).ToArgb(), phone.Screen(21, 21).ToArgb());
                Assert.Equal(Color.FromArgb(0x40, 0x40, 0x40).ToArgb(), phone.Screen(21, 89).ToArgb());
                Assert.Equal(Color.FromArgb(0xD0, 0xD0, 0xD0).ToArgb(), phone.Screen(21, 299).ToArgb());

                // A second tap on the menu button closes the menu; with no picture loaded, 21, 21
                // is back to black, outside the logo's 40..199.
                phone.Tap(21, 299);
                phone.Tick();
                Assert.False(phone.Get<bool>("menuVisible"));
                Assert.Equal(Color.Black.ToArgb(), phone.Screen(21, 21).ToArgb());
                Assert.Equal(Color.FromArgb(0x80, 0x80, 0x80).ToArgb(), phone.Screen(21, 299).ToArgb());
            }
        }

        [Fact]
        public void OpenFileShowsTheAlbumAndThePickedPictureBecomesTheBackground()
        {
            // One 640x480 red picture; [0] is its path.
            string picture = Pictures.Write(640, 480, Color.Red)[0];
            using (Phone phone = new Phone())
            {
                // 40, 40 lies in the album's first cell, the only picture.
                phone.PickPicture(40, 40);

                Assert.Equal(picture, phone.Get<string>("imageFileName"));
                // 640x480 fits 240x180, centred at 70..249.
                GapiSurface background = phone.Get<GapiSurface>("bmpBG");
                // Fitting 480 rows by the width ratio gives 480 * 240 / 640 = 180 rows, starting
                // at (320 - 180) / 2 = 70.
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 0, 70).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 239, 249).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 120, 69).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 120, 250).ToArgb());
            }
        }

        [Fact]
        public void AddTargetPutsATranslucentTargetAtTheCentreAndLaterOnesCopyTheOldestSize()
        {
            using (Phone phone = new Phone())
            {
                phone.TapMenu(WobbleMenuButtons.AddWobblie);
                // With no picture picked, the add item, which the menu test shows disabled,
                // creates nothing, so Wobblies stays null.
                Assert.Null(phone.Wobblies);

                phone.AddTargetOn(Color.Red);
                WobbleTarget first = phone.Wobblies[0].Target;
                // A 100x100 target centred on 240x320 starts at (240 - 100) / 2 = 70 and (320 -
                // 100) / 2 = 110.
                Assert.Equal(new double[] { 70, 110, 100, 100 }, new[] { first.X, first.Y, first.Width, first.Height });
                // The target is white at opacity 0xA0 over the red background, which Mix gives as
                // 255, 160, 160.
                Assert.Equal(Mix(Color.White, Color.Red, 0xA0).ToArgb(), phone.Screen(120, 160).ToArgb());

                // Resized to 140x140 by a grab right of and below its centre.
                phone.Press(140, 180);
                phone.Drag(190, 230);
                phone.Release(190, 230);
                phone.TapMenu(WobbleMenuButtons.AddWobblie);
                // The first target moves to index 1, so a new wobblie goes to the front and shares
                // the oldest one's target; the new one at index 0 takes the resized 140x140.
                Assert.Same(first, phone.Wobblies[1].Target);
                Assert.Equal(new double[] { 140, 140 }, new[] { phone.Wobblies[0].Target.Width, phone.Wobblies[0].Target.Height });
            }
        }

        [Fact]
        public void DraggingATargetMovesItOrResizesItAboutItsCentre()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                WobbleTarget target = phone.Wobblies[0].Target;

                // A grab left of and above the centre moves it under the finger.
                phone.Press(115, 155);
                // The centre follows the finger to 95, 135, so X = 95 - 50 = 45 and Y = 135 - 50 =
                // 85.
                phone.Drag(95, 135);
                phone.Release(95, 135);
                Assert.Equal(new double[] { 45, 85, 100, 100 }, new[] { target.X, target.Y, target.Width, target.Height });

                // This press is right of and below the new centre, 95, 135, so it resizes; the
                // centre stays put, giving X = 95 - 120 / 2 = 35 and Y = 135 - 100 / 2 = 85.
                phone.Press(115, 145);
                phone.Drag(155, 185);
                phone.Release(155, 185);
                Assert.Equal(new double[] { 35, 85, 120, 100 }, new[] { target.X, target.Y, target.Width, target.Height });
                Assert.Equal(new double[] { 95, 135 }, new[] { target.cX, target.cY });
            }
        }

        [Fact]
        public void DeleteModeRemovesTappedTargetsAndEndsWhenNoneIsLeft()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                phone.TapMenu(WobbleMenuButtons.AddWobblie);
                // New wobblies go to the front, so index 1 holds the one added first.
                Wobblie oldest = phone.Wobblies[1];

                phone.TapMenu(WobbleMenuButtons.RemoveTarget);
                // The Tick draws the remove button in its pressed state.
                phone.Tick();
                Assert.True(phone.Button(WobbleMenuButtons.RemoveTarget).Pressed);

                // Both targets are at the centre; one tap removes only the front wobblie and
                // leaves delete mode on while any are left.
                phone.Tap(120, 160);
                Assert.Equal(new[] { oldest }, phone.Wobblies);
                Assert.True(phone.Get<bool>("deletingTarget"));

                // Removing the last wobblie ends delete mode.
                phone.Tap(120, 160);
                Assert.Empty(phone.Wobblies);
                Assert.False(phone.Get<bool>("deletingTarget"));
            }
        }

        [Fact]
        public void ToggleCutsTargetsIntoSlicesAndBack()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                phone.TapMenu(WobbleMenuButtons.ToggleWobbling);

                // Starting to wobble hides the menu and cuts the target into 15 slices.
                Assert.True(phone.Get<bool>("wobblingStarted"));
                Assert.False(phone.Get<bool>("menuVisible"));
                Assert.Equal(15, phone.Wobblies[0].Slices.Length);
                phone.Tick();
                // The slices are cut from the background, so the target's tint is gone.
                Assert.Equal(Color.Red.ToArgb(), phone.Screen(120, 160).ToArgb());

                // Toggling again ends wobbling and shows the tinted target again.
                phone.TapMenu(WobbleMenuButtons.ToggleWobbling);
                phone.Tick();
                Assert.False(phone.Get<bool>("wobblingStarted"));
                Assert.Equal(Mix(Color.White, Color.Red, 0xA0).ToArgb(), phone.Screen(120, 160).ToArgb());
            }
        }

        [Fact]
        public void TouchPullsAWobblieAtMost7PxWhileTheVibratorRunsAndTheSpringBringsItBack()
        {
            string sensorFile;
            using (Phone phone = Phone.WithSensor("0 0", out sensorFile))
            {
                Wobblie wobblie = phone.WobbleOn(Color.Red);
                LED vibrator = phone.Get<LED>("vibrator");

                // A press at the target's centre and a 30 px drag right move its first slice only
                // 7 px and start the vibrator.
                phone.Press(120, 160);
                phone.Drag(150, 160);
                Assert.Equal(wobblie.X0 + 7, wobblie.Slices[0].X);
                Assert.Equal(Status.Active, vibrator.Status);

                // The release stops the vibrator, and one Tick lets the spring pull the slice back
                // toward X0.
                phone.Release(150, 160);
                Assert.Equal(Status.Inactive, vibrator.Status);
                phone.Tick();
                Assert.True(wobblie.Slices[0].X < wobblie.X0 + 7);
            }
            File.Delete(sensorFile);
        }

        [Fact]
        public void ATiltChangeOfMoreThan7PullsTheWobblies()
        {
            string sensorFile;
            using (Phone phone = Phone.WithSensor("0 0", out sensorFile))
            {
                Wobblie wobblie = phone.WobbleOn(Color.Red);

                // A tilt of 7 from the reading of 0 does not move the slice; only a change of more
                // than 7 does.
                File.WriteAllText(sensorFile, "7 0");
                phone.Tick();
                Assert.Equal(wobblie.X0, wobblie.Slices[0].X);

                // 14.5 pulls the slice right by more than 4 px, and going back to 0 pulls it left
                // past X0 - 4.
                File.WriteAllText(sensorFile, "14.5 0");
                phone.Tick();
                Assert.True(wobblie.Slices[0].X > wobblie.X0 + 4);

                // A change the other way pulls the other way.
                File.WriteAllText(sensorFile, "0 0");
                phone.Tick();
                Assert.True(wobblie.Slices[0].X < wobblie.X0 - 4);
            }
            File.Delete(sensorFile);
        }

        [Fact]
        public void InfoShowsTheVersionAndScrollsTheCreditsUntilATapClosesIt()
        {
            string version = null;
            int scrolled = 0;
            bool laidOut = false;
            bool tapped = false;
            bool openAfterTap = false;
            using (Phone phone = new Phone())
            {
                // Runs inside the info form's loop until the delegate returns true; the second
                // delegate opens the form from the menu.
                Reach.WhileOpen<frmInfo>(delegate(frmInfo info)
                {
                    if (tapped)
                    {
                        openAfterTap = true;
                        return true;
                    }
                    // The release of the tap that opened it, whose press was on the main form.
                    Reach.Call(info, typeof(Control), "OnClick", EventArgs.Empty);
                    Label label = (Label)info.Controls["lblVersion"];
                    version = label.Text;
                    // Each named control must lie inside the client area, and the version label
                    // must be tall enough for its text.
                    laidOut = new[] { "label1", "pLogo", "lblVersion" }.All(name => info.ClientRectangle.Contains(info.Controls[name].Bounds))
                        && TextRenderer.MeasureText(label.Text, label.Font).Height <= label.Height;
                    scrolled = Reach.Field<int>(info, typeof(frmInfo), "scrollY");
                    // Waits until the credits have scrolled at least 3 px, then taps the form.
                    if (scrolled < 3)
                    {
                        return false;
                    }
                    Reach.Call(info, typeof(Control), "OnMouseDown", Reach.Mouse(120, 250));
                    Reach.Call(info, typeof(Control), "OnClick", EventArgs.Empty);
                    tapped = true;
                    // If the form were still open after the tap, the next call would set
                    // openAfterTap.
                    return false;
                }, delegate { phone.TapMenu(WobbleMenuButtons.ConfigDeveloperInfo); });

                // The label's second line is "v" followed by the assembly version.
                Assert.Equal("by SolleNo\nv" + typeof(frmInfo).Assembly.GetName().Version, version);
                Assert.True(laidOut);
                Assert.True(scrolled >= 3);
                Assert.False(openAfterTap);
                // Closing the info form turns the main form's timer back on.
                Assert.True(phone.Get<Timer>("timer1").Enabled);
            }
        }

        [Fact]
        public void ExitClosesTheProgram()
        {
            bool closedByExit = false;
            RunProgram(delegate(frmGapiWobble form)
            {
                bool closed = false;
                form.FormClosed += delegate { closed = true; };
                // The first press opens the menu and the second hits the exit item at the top.
                Reach.Call(form, typeof(frmGapiWobble), "OnMouseDown", Reach.Mouse(21, 299));
                Reach.Call(form, typeof(frmGapiWobble), "OnMouseDown", Reach.Mouse(21, 21));
                closedByExit = closed;
                return true;
            });

            Assert.True(closedByExit);
        }

        [Fact]
        public void MenuActionsVibrate50MsOnlyWithAGSensor()
        {
            // Captures standard output, where the LED writes what the vibrator does.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                using (Phone phone = new Phone())
                {
                    phone.Tap(21, 299);
                }
                // With no g-sensor, a menu tap writes nothing.
                Assert.Equal("", output.ToString());

                string sensorFile;
                using (Phone phone = Phone.WithSensor("0 0", out sensorFile))
                {
                    phone.Tap(21, 299);
                }
                File.Delete(sensorFile);
                // With a sensor, the one menu tap writes a single 50 ms vibrate line.
                Assert.Equal("LED: vibrate 50 ms" + Environment.NewLine, output.ToString());
            }
            finally
            {
                // Restores the console even when an assertion fails.
                Console.SetOut(console);
            }
        }
    }
}
