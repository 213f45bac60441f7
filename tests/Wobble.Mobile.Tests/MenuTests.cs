/*
 * Checks the menu's layout and button states. One test builds WobbleMenu straight from an images
 * folder and reads each button's position. The others drive a Phone through taps and timer ticks
 * and read its menu and private fields by reflection.
 */
using System;
using System.IO;
using GapiDrawNet;
using Xunit;

namespace Wobble.Mobile.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Flattens the button positions into X, Y pairs in button order, so one array compare
        /// checks the whole layout.
        /// </summary>
        private static int[] Places(WobbleMenu menu)
        {
            int[] places = new int[menu.Buttons.Count * 2];
            for (int i = 0; i < menu.Buttons.Count; i++)
            {
                places[2 * i] = menu.Buttons[i].X;
                places[2 * i + 1] = menu.Buttons[i].Y;
            }
            return places;
        }

        /// <summary>
        /// QVGA: 30 px buttons, margin 6, spacing 4. The sideways mode on this screen falls back to
        /// WVGA: 72 px buttons, margin 16, spacing 15. The menu button is pinned to the bottom.
        /// </summary>
        [Fact]
        public void ButtonsStackByMarginAndSpacingWithTheMenuButtonAtTheBottom()
        {
            using (WobbleMenu menu = new WobbleMenu(Path.Combine(Common.GetRootImagesFolderPath(), "QVGA"), DisplayMode.DefaultPortraitMode))
            {
                // Width 42 is margin 6 + button 30 + margin 6.
                Assert.Equal(new[] { 42, 320 }, new[] { menu.Width, menu.Height });
                // Each y steps by 34 (30 + 4) from 6 to 244. The ninth button sits at 284 = 320 -
                // 6 - 30 rather than at the next step, 278.
                Assert.Equal(new[] { 6, 6, 6, 40, 6, 74, 6, 108, 6, 142, 6, 176, 6, 210, 6, 244, 6, 284 }, Places(menu));
                Assert.Same(menu.Buttons[8], menu.MenuButton);
            }
            using (WobbleMenu menu = new WobbleMenu(Path.Combine(Common.GetRootImagesFolderPath(), "WVGA"), DisplayMode.SidewaysPortraitMode))
            {
                // Here the step is 87 (72 + 15), so the ninth lands at 16 + 8 * 87 = 712.
                Assert.Equal(new[] { 16, 16, 16, 103, 16, 190, 16, 277, 16, 364, 16, 451, 16, 538, 16, 625, 16, 712 }, Places(menu));
            }
        }

        private static bool[] States(Phone phone)
        {
            // CreateMenu is run first so that Enabled and Pressed follow the taps made so far.
            // Only the first eight buttons are read, as Enabled, Pressed pairs.
            Reach.Call(phone, typeof(frmGapiWobble), "CreateMenu");
            bool[] states = new bool[16];
            for (int i = 0; i < 8; i++)
            {
                states[2 * i] = phone.Button(i).Enabled;
                states[2 * i + 1] = phone.Button(i).Pressed;
            }
            return states;
        }

        /// <summary>
        /// Enabled and pressed, per button: exit, open file, add, delete, toggle, favorites,
        /// settings, info.
        /// </summary>
        [Fact]
        public void ButtonsAreEnabledAndPressedByWhatIsLoadedAndRunning()
        {
            const bool T = true, F = false;
            using (Phone phone = new Phone())
            {
                // With nothing loaded, only buttons 0, 1 and 7 are enabled.
                Assert.Equal(new[] { T, F, T, F, F, F, F, F, F, F, F, F, F, F, T, F }, States(phone));

                Pictures.Write(640, 480, System.Drawing.Color.Red);
                phone.PickPicture(40, 40);
                Assert.Equal(new[] { T, F, T, F, T, F, F, F, F, F, F, F, F, F, T, F }, States(phone));

                phone.TapMenu(WobbleMenuButtons.AddWobblie);
                Assert.Equal(new[] { T, F, T, F, T, F, T, F, T, F, F, F, F, F, T, F }, States(phone));

                phone.TapMenu(WobbleMenuButtons.RemoveTarget);
                // The first RemoveTarget tap leaves button 3 pressed, and the second tap below
                // releases it.
                Assert.Equal(new[] { T, F, T, F, T, F, T, T, T, F, F, F, F, F, T, F }, States(phone));

                phone.TapMenu(WobbleMenuButtons.RemoveTarget);
                phone.Tick();
                phone.TapMenu(WobbleMenuButtons.ToggleWobbling);
                // While wobbling, buttons 1 to 3 are disabled and button 4 is enabled and pressed.
                Assert.Equal(new[] { T, F, F, F, F, F, F, F, T, T, F, F, F, F, T, F }, States(phone));
            }
        }

        [Fact]
        public void AnOpenMenuHidesItself5SecondsAfterTheLastMenuAction()
        {
            using (Phone phone = new Phone())
            {
                // 21, 299 is the centre of the QVGA menu button at 6, 284, so this tap opens the
                // menu.
                phone.Tap(21, 299);
                // Backdating menuShowTime avoids a real wait. At 4.5 s the menu is still under the
                // limit, so it stays visible.
                phone.Set("menuShowTime", DateTime.Now.AddSeconds(-4.5));
                phone.Tick();
                Assert.True(phone.Get<bool>("menuVisible"));

                // Backdated by 5 s, the next tick hides it.
                phone.Set("menuShowTime", DateTime.Now.AddSeconds(-5));
                phone.Tick();
                Assert.False(phone.Get<bool>("menuVisible"));
            }
        }
    }
}
