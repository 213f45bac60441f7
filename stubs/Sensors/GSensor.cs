// Stand-in for the phone's g-sensor library (Sensors), a device that no registry serves. The
// sensor reads its tilt from the file that GSENSOR_FILE names, so a user tilts the "phone" by
// writing new numbers into that file; without GSENSOR_FILE the phone has no g-sensor.
using System;
using System.Globalization;
using System.IO;

namespace Sensors
{
    public interface IGSensor
    {
        GVector GetGVector();
    }

    public struct GVector
    {
        public double X;
        public double Y;
    }

    public static class GSensorFactory
    {
        /// <summary>
        /// Returns null when GSENSOR_FILE is unset, as on a phone without a g-sensor.
        /// </summary>
        public static IGSensor CreateGSensor()
        {
            string fileName = Environment.GetEnvironmentVariable("GSENSOR_FILE");
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            return new FileGSensor(fileName);
        }
    }

    /// <summary>
    /// Each reading is the first line of the file, "X Y" in invariant-culture numbers. A file that
    /// can't be read or parsed gives the previous reading, which is 0, 0 at first.
    /// </summary>
    internal class FileGSensor : IGSensor
    {
        private string fileName;
        private GVector last;

        public FileGSensor(string fileName)
        {
            this.fileName = fileName;
        }

        public GVector GetGVector()
        {
            try
            {
                string[] parts = File.ReadAllLines(this.fileName)[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                GVector v = new GVector();
                v.X = double.Parse(parts[0], CultureInfo.InvariantCulture);
                v.Y = double.Parse(parts[1], CultureInfo.InvariantCulture);
                this.last = v;
            }
            catch (Exception)
            {
            }
            return this.last;
        }
    }
}
