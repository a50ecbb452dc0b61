using System;

namespace AT.Utils
{
    /// <summary>
    /// Stoper used to measure elapsed time,implemented becouse of .net portable lack of Stopwatch class
    /// </summary>
    public class Stoper
    {
        /// <summary>
        /// A null start time means Start has never been called; Stop then does nothing.
        /// </summary>
        private DateTime? _startTime; 
        /// <summary>
        /// Time taken, null if stoper is not finished
        /// </summary>
        public TimeSpan? TimeTaken { get; private set; }
        
        public void Start()
        {
            // UTC is used so that local clock shifts such as daylight saving do not distort the
            // span.
            _startTime = DateTime.UtcNow;
            TimeTaken = null;
        }

        public void Stop()
        {
            if(!_startTime.HasValue)
                return;
            // Stop can be called repeatedly; each call measures from the same start, and TimeTaken
            // is overwritten.
            TimeTaken = DateTime.UtcNow.Subtract(_startTime.Value);
        }
    }
}
