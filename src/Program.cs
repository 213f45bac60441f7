using System;
using System.Windows.Forms;

namespace Wobble.Mobile
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
             // Blocks on the message loop until the wobble form is closed.
             Application.Run(new frmGapiWobble());

        }
    }
}
