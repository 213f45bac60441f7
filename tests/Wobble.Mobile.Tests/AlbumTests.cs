/*
 * Checks the album that picks a picture. It is a 240x320 grid of thumbnails that starts as grey
 * placeholders and fills in one picture per Tick. The tests also cover which files are listed,
 * which cell a tap picks, how far a drag scrolls, and what happens with an empty or missing
 * folder. Each test writes pictures into Pictures.Folder, builds an Album, drives it with Tick,
 * Tap, Press, Drag and Release, and reads its state by member name through Get and its pixels
 * through Reach.Pixel.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GapiDrawNet;
using Xunit;

namespace Wobble.Mobile.Tests
{
    public class AlbumTests
    {
        /// <summary>
        /// The placeholder grey, 0xC0 in each channel, that a cell shows until its picture is
        /// loaded.
        /// </summary>
        private static readonly Color Loading = Color.FromArgb(0xC0, 0xC0, 0xC0);

        /// <summary>
        /// QVGA cells are 70 px, 7 px apart: columns at 8, 84 and 161, rows at 8 and 84.
        /// </summary>
        [Fact]
        public void PicturesFillAGridOfThreeColumnsOnePerTickOverTheLoadingPlaceholder()
        {
            // Four 100x100 blue pictures and a text file; the count of 4 below shows that the text
            // file is not listed.
            Pictures.Write(100, 100, Color.Blue, Color.Blue, Color.Blue, Color.Blue);
            File.WriteAllText(Path.Combine(Pictures.Folder, "notes.txt"), "not a picture");
            using (Album album = new Album())
            {
                GapiSurface grid = album.Get<GapiSurface>("bmpAlbum");
                Assert.Equal(4, album.Get<System.Collections.Generic.List<FileInfo>>("files").Count);
                Assert.Equal(new[] { 240, 320 }, new[] { grid.Width, grid.Height });
                // For each cell, the pixels at offsets 0 and 69 must be placeholder and the one at
                // offset 70 white, so each cell is exactly 70 px on white.
                foreach (Point cell in new[] { new Point(8, 8), new Point(84, 8), new Point(161, 8), new Point(8, 84) })
                {
                    Assert.Equal(Loading.ToArgb(), Reach.Pixel(grid, cell.X, cell.Y).ToArgb());
                    Assert.Equal(Loading.ToArgb(), Reach.Pixel(grid, cell.X + 69, cell.Y + 69).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), Reach.Pixel(grid, cell.X + 70, cell.Y + 70).ToArgb());
                }

                // One Tick loads only the next picture: after the first, cell 0 is blue and cell 1
                // is still grey; the second Tick fills cell 1.
                album.Tick();
                Assert.Equal(Color.Blue.ToArgb(), Reach.Pixel(grid, 8, 8).ToArgb());
                Assert.Equal(Loading.ToArgb(), Reach.Pixel(grid, 84, 8).ToArgb());
                album.Tick();
                Assert.Equal(Color.Blue.ToArgb(), Reach.Pixel(grid, 84, 8).ToArgb());
            }
        }

        [Fact]
        public void UpperCaseExtensionsAreListedAndAPictureThatCantBeLoadedKeepsItsPlaceholder()
        {
            // Two blue pictures, one renamed with an upper-case .PNG extension, plus a .jpg that
            // holds text; a count of 3 shows that both are listed.
            string[] pictures = Pictures.Write(100, 100, Color.Blue, Color.Blue);
            File.Move(pictures[1], Path.Combine(Pictures.Folder, "UPPER.PNG"));
            File.WriteAllText(Path.Combine(Pictures.Folder, "broken.jpg"), "not a picture");
            using (Album album = new Album())
            {
                GapiSurface grid = album.Get<GapiSurface>("bmpAlbum");
                Assert.Equal(3, album.Get<System.Collections.Generic.List<FileInfo>>("files").Count);
                // Three ticks, one per listed file; the expected colour of each column comes from
                // album.File(i), so the check does not depend on the listing order.
                album.Tick();
                album.Tick();
                album.Tick();
                int[] columns = { 8, 84, 161 };
                for (int i = 0; i < columns.Length; i++)
                {
                    Color shown = album.File(i).EndsWith("broken.jpg") ? Loading : Color.Blue;
                    Assert.Equal(shown.ToArgb(), Reach.Pixel(grid, columns[i], 8).ToArgb());
                }
            }
        }

        /// <summary>
        /// A fresh album for each tap, so every tap starts unscrolled with nothing picked; the
        /// album is handed back so the caller can read its files.
        /// </summary>
        private static string TapOnce(int x, int y, out Album album)
        {
            album = new Album();
            album.Tap(x, y);
            return album.SelectedImage;
        }

        [Fact]
        public void ATapPicksTheCellUnderItAndNothingPastTheLastPictureWithoutAPressOrOnADrag()
        {
            Pictures.Write(100, 100, Color.Blue, Color.Blue, Color.Blue, Color.Blue);
            Album album;
            // (100, 40) is in the second column of the first row, file 1; (40, 120) is in the
            // first column of the second row, file 3; (120, 120) would be file 4, past the last of
            // four pictures.
            Assert.Equal(TapOnce(100, 40, out album), album.File(1));
            Assert.Equal(TapOnce(40, 120, out album), album.File(3));
            Assert.Null(TapOnce(120, 120, out album));

            // The release of the tap that opened the album, whose press was on the main form, and
            // a drag on an album too short to scroll.
            using (album = new Album())
            {
                // A release with no press on the album picks nothing; four pictures make only two
                // rows, so the 80 px drag cannot scroll, and its release picks nothing either.
                album.Release(40, 40);
                album.Press(40, 40);
                album.Drag(40, 120);
                album.Release(40, 120);
                Assert.Null(album.SelectedImage);
                Assert.Equal(DialogResult.None, album.DialogResult);
            }
        }

        /// <summary>
        /// 13 pictures make 5 rows, an album 394 px high in a 320 px view: it scrolls 0..74.
        /// </summary>
        [Fact]
        public void ADragOnlyScrollsWithinTheAlbumAndATapThenPicksAtTheScrolledOffset()
        {
            Color[] colors = new Color[13];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = Color.Blue;
            }
            Pictures.Write(100, 100, colors);
            using (Album album = new Album())
            {
                // Dragging up 200 px asks for an offset of 200, which is clamped to the largest
                // offset, 74.
                album.Press(120, 250);
                album.Drag(120, 50);
                Assert.Equal(74, album.Get<int>("topTmp"));
                album.Tick();
                // The thumb: 318 / 394 of the 318 px track, 256 px from y 60.
                GapiSurface screen = album.Get<GapiDisplay>("Display").BackBuffer;
                // The gray thumb covers rows 60 through 315 at columns 233 and 238, and the rows
                // just outside it, 59 and 316, are not gray.
                Assert.Equal(Color.Gray.ToArgb(), Reach.Pixel(screen, 233, 60).ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), Reach.Pixel(screen, 238, 315).ToArgb());
                Assert.NotEqual(Color.Gray.ToArgb(), Reach.Pixel(screen, 233, 59).ToArgb());
                Assert.NotEqual(Color.Gray.ToArgb(), Reach.Pixel(screen, 233, 316).ToArgb());
                // A release that ends a drag picks nothing and leaves the dialog open.
                album.Release(120, 50);
                Assert.Null(album.SelectedImage);
                Assert.Equal(DialogResult.None, album.DialogResult);
                // A mouse that moves with no button down scrolls nothing.
                album.Drag(120, 300);
                Assert.Equal(74, album.Get<int>("topTmp"));

                // Dragging down 250 px clamps at 0; dragging up 240 px clamps back at 74, so the
                // tap at y 40 lands at album row 40 + 74 = 114, the first cell of the second row,
                // file 3.
                album.Press(120, 50);
                album.Drag(120, 300);
                Assert.Equal(0, album.Get<int>("topTmp"));
                album.Drag(120, 60);
                album.Release(120, 60);

                album.Tap(40, 40);
                Assert.Equal(album.File(3), album.SelectedImage);
            }
        }

        [Fact]
        public void AnEmptyOrMissingFolderPicksNothingAndKeepsTheBackground()
        {
            // No pictures are written, so the folder is empty: a Tick and a tap pick nothing.
            Pictures.Write(100, 100);
            using (Album album = new Album())
            {
                album.Tick();
                album.Tap(40, 40);
                Assert.Null(album.SelectedImage);
            }

            // With the folder removed, picking leaves imageFileName empty and the background's
            // centre keeps the logo colour.
            Pictures.Remove();
            using (Phone phone = new Phone())
            {
                phone.PickPicture(40, 40);
                Assert.Equal("", phone.Get<string>("imageFileName"));
                Assert.Equal(Color.FromArgb(0x10, 0x20, 0x60).ToArgb(), Reach.Pixel(phone.Get<GapiSurface>("bmpBG"), 120, 160).ToArgb());
            }
        }
    }
}
