/*
 * Measures UTC wall time between Start and Stop. Start clears the last result, Stop before any
 * Start leaves TimeTaken null, and repeated Stop calls measure from the same start.
 */
using System;

namespace Apt.Utils {
    [Obsolete]
    public class Stoper {
        private DateTime? _startTime;
        public TimeSpan? TimeTaken { get; private set; }

        public void Start() {
            _startTime = DateTime.UtcNow;
            TimeTaken = null;
        }

        public void Stop() {
            if (_startTime == null) {
                return;
            }
            TimeTaken = DateTime.UtcNow.Subtract(_startTime.Value);
        }
    }
}
