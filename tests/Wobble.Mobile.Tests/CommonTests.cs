using GapiDrawNet;
using Xunit;

namespace Wobble.Mobile.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The test screen is 240x320: portrait modes read its height, sideways modes its width,
        /// which no image set has, so they fall back to WVGA.
        /// </summary>
        [Fact]
        public void GetResolutionReadsHeightInPortraitAndWidthSideways()
        {
            Assert.Equal(WobbleResolutions.QVGA, Common.GetResolution(DisplayMode.DefaultPortraitMode));
            Assert.Equal(WobbleResolutions.QVGA, Common.GetResolution(DisplayMode.LandscapeMode));
            Assert.Equal(WobbleResolutions.WVGA, Common.GetResolution(DisplayMode.SidewaysPortraitMode));
            Assert.Equal(WobbleResolutions.WVGA, Common.GetResolution(DisplayMode.InversePortraitMode));
        }
    }
}
