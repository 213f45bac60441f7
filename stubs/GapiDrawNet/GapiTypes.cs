// Stand-in for GapiDrawNet, the .NET wrapper of the phone's native GapiDraw graphics library,
// which no registry serves. This file holds its rectangle, effect structs and option enums: only
// the members that the program uses.
using System;

namespace GapiDrawNet
{
    /// <summary>
    /// A rectangle by its edges. Right and Bottom are exclusive, so Width is Right - Left.
    /// </summary>
    public struct GDRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public GDRect(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public int Width
        {
            get { return this.Right - this.Left; }
        }

        public int Height
        {
            get { return this.Bottom - this.Top; }
        }
    }

    /// <summary>
    /// Opacity of an AlphaBlt, 0 clear to 255 opaque.
    /// </summary>
    public struct AlphaBltFX
    {
        public uint Opacity;
    }

    public struct BltFastFX
    {
    }

    [Flags]
    public enum OpenDisplayOptions
    {
        GAPI_LETHAL_FULLSCREEN = 1,
        GAPI_DESKTOP_BLIT = 2,
        GAPI_PERSIST_SURFACE_ON_CLOSE = 4,
        GX_FULLSCREEN = 8
    }

    public enum CreateSurfaceOptions
    {
        CacheAlpha,
        SystemMemoryStorage,
        GX_FRAMEBUFFER
    }

    public enum DisplayMode
    {
        DefaultPortraitMode,
        LandscapeMode,
        SidewaysPortraitMode,
        InversePortraitMode
    }

    public enum AlphaBltOptions
    {
        AlphaSource
    }

    public enum BltFastOptions
    {
        SourceColorKey
    }
}
