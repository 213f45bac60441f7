// Stand-in for the phone's vibration motor in the Sensors library, a device that no registry
// serves: it writes what the motor would do to standard output.
using System;

namespace Sensors
{
    public enum Status
    {
        Inactive,
        Active
    }

    public class LED
    {
        private Status status = Status.Inactive;

        /// <summary>
        /// A change writes "LED: Active" or "LED: Inactive".
        /// </summary>
        public Status Status
        {
            get { return this.status; }
            set
            {
                if (value != this.status)
                {
                    this.status = value;
                    Console.WriteLine("LED: {0}", value);
                }
            }
        }

        public void Vibrate(int milliseconds)
        {
            Console.WriteLine("LED: vibrate {0} ms", milliseconds);
        }
    }
}
