/*
 * Lists four screen resolutions as plain enum values numbered 0 to 3.
 */
using System.Windows.Forms;

namespace Wobble.Mobile
{
    internal enum WobbleResolutions
    {
        WVGA,
        VGA,
        WQVGA,
        QVGA
    }    
}
