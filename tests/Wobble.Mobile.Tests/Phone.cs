using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GapiDrawNet;

// The forms share one X display, the Backgrounds folder and the g-sensor variable.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Wobble.Mobile.Tests
{
    /// <summary>
    /// The main form as Program makes it, loaded, with its mouse handlers open to the tests. Its
    /// private state and its timer's tick are reached by name.
    /// </summary>
    internal class Phone : frmGapiWobble
    {
        public Phone()
        {
            this.OnLoad(EventArgs.Empty);
        }

        /// <summary>
        /// A phone whose g-sensor reads the file that is returned in sensorFile.
        /// </summary>
        public static Phone WithSensor(string reading, out string sensorFile)
        {
            sensorFile = Path.GetTempFileName();
            File.WriteAllText(sensorFile, reading);
            Environment.SetEnvironmentVariable("GSENSOR_FILE", sensorFile);
            try
            {
                return new Phone();
            }
            finally
            {
                Environment.SetEnvironmentVariable("GSENSOR_FILE", null);
            }
        }

        public void Press(int x, int y)
        {
            this.OnMouseDown(Reach.Mouse(x, y));
        }

        public void Drag(int x, int y)
        {
            this.OnMouseMove(Reach.Mouse(x, y));
        }

        public void Release(int x, int y)
        {
            this.OnMouseUp(Reach.Mouse(x, y));
        }

        public void Tap(int x, int y)
        {
            this.Press(x, y);
            this.Release(x, y);
        }

        public void Tick()
        {
            Reach.Call(this, typeof(frmGapiWobble), "timer1_Tick", this, EventArgs.Empty);
        }

        /// <summary>
        /// Taps a button of the QVGA menu, opening the menu first when it is closed.
        /// </summary>
        public void TapMenu(int button)
        {
            if (!this.Get<bool>("menuVisible"))
            {
                this.Tap(21, 299);
            }
            this.Tap(21, 21 + 34 * button);
        }

        /// <summary>
        /// Taps the open-file button and, once the album is up, taps it at x, y.
        /// </summary>
        public void PickPicture(int x, int y)
        {
            Reach.WhileOpen<frmAlbum>(delegate(frmAlbum album)
            {
                Reach.Call(album, typeof(frmAlbum), "OnMouseDown", Reach.Mouse(x, y));
                Reach.Call(album, typeof(frmAlbum), "OnClick", EventArgs.Empty);
                return true;
            }, delegate { this.TapMenu(WobbleMenuButtons.LoadImage); });
        }

        /// <summary>
        /// Loads one picture, adds a target at the centre and draws a frame.
        /// </summary>
        public void AddTargetOn(Color color)
        {
            Pictures.Write(640, 480, color);
            this.PickPicture(40, 40);
            this.TapMenu(WobbleMenuButtons.AddWobblie);
            this.Tick();
        }

        /// <summary>
        /// Loads one picture, adds a target at the centre and starts wobbling; returns its wobblie.
        /// </summary>
        public Wobblie WobbleOn(Color color)
        {
            this.AddTargetOn(color);
            this.TapMenu(WobbleMenuButtons.ToggleWobbling);
            return this.Wobblies[0];
        }

        public T Get<T>(string name)
        {
            return Reach.Field<T>(this, typeof(frmGapiWobble), name);
        }

        public void Set(string name, object value)
        {
            typeof(frmGapiWobble).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        public List<Wobblie> Wobblies
        {
            get { return this.Get<List<Wobblie>>("wobblies"); }
        }

        public WobbleMenuButton Button(int index)
        {
            return this.Get<WobbleMenu>("menu").Buttons[index];
        }

        public Color Screen(int x, int y)
        {
            return Reach.Pixel(this.Get<GapiDisplay>("Display").BackBuffer, x, y);
        }

        protected override void Dispose(bool disposing)
        {
            this.Get<Timer>("timer1").Enabled = false;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The album as the main form makes it, loaded from Backgrounds/.
    /// </summary>
    internal class Album : frmAlbum
    {
        public Album()
        {
            this.OnLoad(EventArgs.Empty);
        }

        public void Tick()
        {
            Reach.Call(this, typeof(frmAlbum), "timer1_Tick", this, EventArgs.Empty);
        }

        public void Press(int x, int y)
        {
            this.OnMouseDown(Reach.Mouse(x, y));
        }

        public void Drag(int x, int y)
        {
            this.OnMouseMove(Reach.Mouse(x, y));
        }

        /// <summary>
        /// A release raises Click before MouseUp, and Mono raises it on every release, also on one
        /// whose press was on another form.
        /// </summary>
        public void Release(int x, int y)
        {
            this.OnClick(EventArgs.Empty);
            this.OnMouseUp(Reach.Mouse(x, y));
        }

        public void Tap(int x, int y)
        {
            this.Press(x, y);
            this.Release(x, y);
        }

        public T Get<T>(string name)
        {
            return Reach.Field<T>(this, typeof(frmAlbum), name);
        }

        public string File(int index)
        {
            return this.Get<List<FileInfo>>("files")[index].FullName;
        }
    }

    internal static class Reach
    {
        public static MouseEventArgs Mouse(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        public static object Call(object target, Type type, string name, params object[] args)
        {
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);
        }

        public static T Field<T>(object target, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static Color Pixel(GapiSurface surface, int x, int y)
        {
            return Color.FromArgb(surface.Pixels[y * surface.Width + x]);
        }

        /// <summary>
        /// Runs start, which opens a form of type T in a loop of its own, and hands that form to
        /// act each 50 ms until act returns true. A form still open after 5 s is closed.
        /// </summary>
        public static void WhileOpen<T>(Func<T, bool> act, Action start) where T : Form
        {
            int ticks = 0;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is T && form.Visible)
                        {
                            if (act((T)form) || ++ticks > 100)
                            {
                                timer.Stop();
                                form.Close();
                            }
                            return;
                        }
                    }
                };
                timer.Start();
                start();
            }
        }
    }

    internal static class Pictures
    {
        public static string Folder
        {
            get { return Path.Combine(Common.GetRootFolderPath(), "Backgrounds"); }
        }

        /// <summary>
        /// Empties Backgrounds/ and writes one flat picture of each colour into it.
        /// </summary>
        public static string[] Write(int width, int height, params Color[] colors)
        {
            Remove();
            Directory.CreateDirectory(Folder);
            string[] files = new string[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                files[i] = Path.Combine(Folder, "picture" + i + ".png");
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(colors[i]);
                    }
                    bitmap.Save(files[i], ImageFormat.Png);
                }
            }
            return files;
        }

        public static void Remove()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
