/*
 * Plain data holders: a Wobblie groups positioned image slices with a target area and start and
 * delta coordinates.
 */
using System;
using GapiDrawNet;

namespace Wobble.Mobile
{
    public class Wobblie : IDisposable
    {
        public WobbleImage[] Slices;

        public WobbleTarget Target;

        public double X0;

        public double Y0;

        public double dX;

        public double dY;

        /// <summary>
        /// Only the slice surfaces are released; Target holds no surface and is left alone.
        /// </summary>
        public void Dispose()
        {
            if (Slices != null)
            {
                foreach (var item in Slices)
                {
                    if (item != null) item.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Each slice owns its surface and releases it on Dispose.
    /// </summary>
    public class WobbleImage : IDisposable
    {
        public double X;

        public double Y;

        public GapiSurface GapiImage;

        public void Dispose()
        {
            if (this.GapiImage != null)
            {
                GapiImage.Dispose();
            }
        }
    }

    public class WobbleTarget
    {
        public double X;

        public double Y;

        public double cX;

        public double cY;

        public double Width;

        public double Height;

        public GDRect ClipBounds;
    }

}
