/*
 * Checks the form's picture and wobble behaviour by driving a Phone through its mouse handlers,
 * timer ticks and menu taps, and by calling private methods such as CreateBackground and
 * DrawSlices by reflection. A target from AddTargetOn is a 100x100 square centred at 120,160, the
 * centre of the 240x320 screen. The tests trace how presses move or resize it, how wobbling cuts
 * it into slices around that centre, and how touches and ticks displace the innermost slice.
 */
using System.Drawing;
using GapiDrawNet;
using Xunit;

namespace Wobble.Mobile.Tests
{
    public class WobbleTests
    {
        /// <summary>
        /// 300x640 is fitted by height to 150x320, which fits the width too; 100x50 is not scaled.
        /// </summary>
        [Fact]
        public void CreateBackgroundScalesDownToFitAndCentresButNeverScalesUp()
        {
            // 640 high scales by 0.5 to 150x320 and is centred at x = (240 - 150) / 2 = 45.
            // Columns 45 to 194 are red, and 44 and 195 are black.
            string[] pictures = Pictures.Write(300, 640, Color.Red);
            using (Phone phone = new Phone())
            {
                GapiSurface background = (GapiSurface)Reach.Call(phone, typeof(frmGapiWobble), "CreateBackground", pictures[0]);
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 45, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 194, 319).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 44, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 195, 319).ToArgb());

                // 100x50 keeps its size and is centred at (240 - 100) / 2 = 70, (320 - 50) / 2 =
                // 135, so it covers 70 to 169 by 135 to 184.
                pictures = Pictures.Write(100, 50, Color.Red);
                background = (GapiSurface)Reach.Call(phone, typeof(frmGapiWobble), "CreateBackground", pictures[0]);
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 70, 135).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), Reach.Pixel(background, 169, 184).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 69, 135).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Reach.Pixel(background, 170, 185).ToArgb());
            }
        }

        /// <summary>
        /// A grab 10 px right of the centre still moves the target; one 11 px below it resizes it,
        /// to no less than 40x40.
        /// </summary>
        [Fact]
        public void OnlyAGrabPast10PxResizesAndNeverUnder40x40()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                WobbleTarget target = phone.Wobblies[0].Target;

                // The press is 10, 10 from the centre 120,160, which moves the target. It
                // re-centres on the drag point 150,160, so X, Y become 100,110.
                phone.Press(130, 170);
                phone.Drag(150, 160);
                phone.Release(150, 160);
                Assert.Equal(new double[] { 100, 110, 100, 100 }, new[] { target.X, target.Y, target.Width, target.Height });

                // 11 px below the new centre 150,160 starts a resize about that fixed centre. The
                // point 160,165 is 10,5 away, which gives 20x10; that is raised to 40x40, placed
                // at 130,140.
                phone.Press(150, 171);
                phone.Drag(160, 165);
                phone.Release(160, 165);
                Assert.Equal(new double[] { 130, 140, 40, 40 }, new[] { target.X, target.Y, target.Width, target.Height });
            }
        }

        /// <summary>
        /// A 100x60 target wants 50 slices and gets 15, from 100x60 down to 36x22.
        /// </summary>
        [Fact]
        public void SlicesShrinkAsEllipseLevelsDownFromTheTargetSize()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                // This press is 20,20 from the centre 120,160, so it resizes. The drag point
                // 170,190 lies 50,30 from the centre, which makes the target 100x60.
                phone.Press(140, 180);
                phone.Drag(170, 190);
                phone.Release(170, 190);
                phone.Tick();
                phone.TapMenu(WobbleMenuButtons.ToggleWobbling);

                WobbleImage[] slices = phone.Wobblies[0].Slices;
                Assert.Equal(15, slices.Length);
                Assert.Equal(new[] { 100, 60 }, new[] { slices[14].GapiImage.Width, slices[14].GapiImage.Height });
                Assert.Equal(new[] { 36, 22 }, new[] { slices[0].GapiImage.Width, slices[0].GapiImage.Height });
                // Both slices keep the centre 120,160: the outermost 100x60 sits at 70,130 and the
                // innermost 36x22 at 102,149.
                Assert.Equal(new[] { 70.0, 130.0, 102.0, 149.0 }, new[] { slices[14].X, slices[14].Y, slices[0].X, slices[0].Y });
            }
        }

        [Fact]
        public void ATouchIsFollowedWithin7PxOfRestAndAPressElsewherePullsAllTogether()
        {
            using (Phone phone = new Phone())
            {
                phone.AddTargetOn(Color.Red);
                phone.Press(40, 40);
                phone.Drag(160, 240);
                phone.Release(160, 240);
                phone.TapMenu(WobbleMenuButtons.AddWobblie);
                phone.Tick();
                phone.TapMenu(WobbleMenuButtons.ToggleWobbling);
                // The target added second is at index 0, so new wobblies go to the front of the
                // list.
                Wobblie newest = phone.Wobblies[0];
                Wobblie oldest = phone.Wobblies[1];

                phone.Press(120, 160);
                phone.Drag(124, 150);
                // The drag offset 4,-10 is clipped per axis to 7, so x keeps 4 and y becomes -7.
                Assert.Equal(new[] { newest.X0 + 4, newest.Y0 - 7 }, new[] { newest.Slices[0].X, newest.Slices[0].Y });
                phone.Release(124, 150);

                // This press is far up and right of both targets, so each wobblie's innermost
                // slice gets the clipped offset +7,-7.
                phone.Press(230, 20);
                Assert.Equal(new[] { newest.X0 + 7, newest.Y0 - 7 }, new[] { newest.Slices[0].X, newest.Slices[0].Y });
                Assert.Equal(new[] { oldest.X0 + 7, oldest.Y0 - 7 }, new[] { oldest.Slices[0].X, oldest.Slices[0].Y });
            }
        }

        /// <summary>
        /// Released 7 px right of rest with tempo 0.2 (one target), the innermost slice's speed
        /// becomes -7 * 0.2 * 0.99; each outer slice follows by its share, the outermost 1/15.
        /// </summary>
        [Fact]
        public void TheSpringPullsTheInnermostSliceBackAndTheOthersFollowByShare()
        {
            using (Phone phone = new Phone())
            {
                Wobblie wobblie = phone.WobbleOn(Color.Red);
                // The outermost rest is read before the touch because that slice moves too.
                double outerRest = wobblie.Slices[14].X;

                phone.Press(120, 160);
                phone.Drag(140, 160);
                phone.Release(140, 160);
                phone.Tick();

                // 7 * 0.2 * 0.99 = 1.386, compared to six places since the terms are doubles.
                Assert.Equal(wobblie.X0 + 7 - 1.386, wobblie.Slices[0].X, 6);
                Assert.Equal(outerRest + (7 - 1.386) / 15, wobblie.Slices[14].X, 6);
            }
        }

        /// <summary>
        /// A slice that reaches past the right or bottom edge still shows its part on the screen.
        /// </summary>
        [Fact]
        public void SlicesAtTheRightAndBottomEdgesAreDrawnCut()
        {
            using (Phone phone = new Phone())
            {
                WobbleImage[] slices = new WobbleImage[2];
                for (int i = 0; i < slices.Length; i++)
                {
                    slices[i] = new WobbleImage();
                    slices[i].GapiImage = new GapiSurface(20, 20, CreateSurfaceOptions.SystemMemoryStorage);
                    slices[i].GapiImage.FillRect(Color.Blue);
                }
                // Each 20x20 slice runs past the 240x320 screen, x 230 to 249 and y 310 to 329, so
                // 239 and 319 are the last visible pixels.
                slices[0].X = 230;
                slices[0].Y = 100;
                slices[1].X = 100;
                slices[1].Y = 310;
                // The array is wrapped in object[] so that params passes it as the one argument
                // instead of spreading its two slices as two arguments.
                Reach.Call(phone, typeof(frmGapiWobble), "DrawSlices", new object[] { slices });

                Assert.Equal(Color.Blue.ToArgb(), phone.Screen(239, 119).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), phone.Screen(119, 319).ToArgb());
            }
        }
    }
}
