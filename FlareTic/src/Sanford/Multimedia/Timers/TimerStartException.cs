/*
 * Passes its message to ApplicationException and adds no data or behavior of its own.
 */
using Sanford.Multimedia.Timers;
using System;

namespace Sanford.Multimedia.Timers
{
    public class TimerStartException: ApplicationException
    {
        public TimerStartException(string message)
            : base(message)
        {

        }
    }
}
