/*
 * Command that builds its frame with Device.GetSleepFrame from the cycle count, the
 * till-end-of-day flag and an optional time.
 */
using AT.Communication.Protocols.Frames;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class SleepCommand : CommandBase
    {
        private readonly byte _numberOfCycles;
        private readonly bool _sleepTillEndOfDay;
        private readonly DateTime? _timeToSet;

        /// <summary>
        /// SetTimeProcedure reaches this with zero cycles, false and a concrete time, so setting
        /// the time goes through the same sleep frame.
        /// </summary>
        public SleepCommand(byte numberOfCycles, bool sleepTillEndOfDay, Device terminalDevice, bool alwaysCreateNewFrame, DateTime? timeToSet = null)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
            _numberOfCycles = numberOfCycles;
            _sleepTillEndOfDay = sleepTillEndOfDay;
            _timeToSet = timeToSet;
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)TerminalDevice).GetSleepFrame(_numberOfCycles, _sleepTillEndOfDay, _timeToSet);
        }
    }
}
