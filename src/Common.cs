/*
 * Works out folder paths next to the running assembly and picks an image resolution from the
 * primary screen size. The root path is computed once and cached. The Images folder path is built
 * from the root, and the per-resolution folder path from the Images path, so each getter relies on
 * the one before it. GetResolution reads the screen bounds on every call, and its result names the
 * resolution subfolder and the file suffixes used elsewhere.
 */
using System;
using System.Reflection;
using System.IO;
using GapiDrawNet;
using System.Windows.Forms;

namespace Wobble.Mobile
{
    class Common
    {
        /// <summary>
        /// Cached paths, where a null or empty value means the path has not been computed yet.
        /// </summary>
        private static string rootFolderPath;
        private static string imagesRootFolderPath;
        private static string imagesResFolderPath;

        public static string GetRootFolderPath()
        {
            if (string.IsNullOrEmpty(rootFolderPath))
            {
                // CodeBase is a URI string, so it is parsed first and LocalPath turns it into a
                // file system path before the assembly file name is stripped off.
                Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                rootFolderPath = Path.GetDirectoryName(uri.LocalPath);
            }

            return rootFolderPath;
        }

        public static string GetRootImagesFolderPath()
        {
            if (string.IsNullOrEmpty(imagesRootFolderPath))
            {
                imagesRootFolderPath = Path.Combine(GetRootFolderPath(), "Images");
            }

            return imagesRootFolderPath;
        }

        public static string GetResolutionImagesFolderPath(WobbleResolutions res)
        {
            // Only one resolution folder is cached, and it is rebuilt when its last folder name
            // differs from the requested resolution. For example, a cached ...\Images\VGA asked
            // for QVGA compares "VGA" with "QVGA" and becomes ...\Images\QVGA.
            if (string.IsNullOrEmpty(imagesResFolderPath) || Path.GetFileName(imagesResFolderPath) != res.ToString())
            {
                imagesResFolderPath = Path.Combine(GetRootImagesFolderPath(), res.ToString());
            }

            return imagesResFolderPath;
        }

        public static WobbleResolutions GetResolution(DisplayMode displayMode)
        {
            // WVGA is the fallback for any mode or size not matched below, so a height of 480
            // returns WVGA.
            WobbleResolutions res = WobbleResolutions.WVGA;
            switch (displayMode)
            {
                case DisplayMode.DefaultPortraitMode:
                case DisplayMode.LandscapeMode:
                    switch (Screen.PrimaryScreen.Bounds.Height)
                    {
                        case 320:
                            res = WobbleResolutions.QVGA;
                            break;
                        case 400:
                            res = WobbleResolutions.WQVGA;
                            break;
                        case 640:
                            res = WobbleResolutions.VGA;
                            break;
                        case 800:
                            res = WobbleResolutions.WVGA;
                            break;
                        default:
                            break;
                    }
                    break;
                case DisplayMode.SidewaysPortraitMode:
                case DisplayMode.InversePortraitMode:
                    // For the sideways and inverse portrait modes, the width picks the resolution
                    // instead of the height.
                    switch (Screen.PrimaryScreen.Bounds.Width)
                    {
                        case 320:
                            res = WobbleResolutions.QVGA;
                            break;
                        case 400:
                            res = WobbleResolutions.WQVGA;
                            break;
                        case 640:
                            res = WobbleResolutions.VGA;
                            break;
                        case 800:
                            res = WobbleResolutions.WVGA;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            return res;
        }
    }
}
