/*
 * Command whose frame is the terminal device's sleep frame. It is built from the cycle count,
 * end-of-day flag and optional time to set, all stored at construction.
 */
using System;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class SleepCommand : CommandBase
    {
        private readonly byte _numberOfCycles;
        private readonly bool _sleepTillEndOfDay;
        private readonly DateTime? _timeToSet;

        public SleepCommand(byte numberOfCycles, bool sleepTillEndOfDay, Device terminalDevice, bool alwaysCreateNewFrame, DateTime? timeToSet = null)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
            _numberOfCycles = numberOfCycles;
            _sleepTillEndOfDay = sleepTillEndOfDay;
            _timeToSet = timeToSet;
        }

        /// <summary>
        /// The fields are readonly, so a given command instance always requests the same sleep
        /// settings each time a frame is created.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return TerminalDevice.GetSleepFrame(_numberOfCycles, _sleepTillEndOfDay, _timeToSet);
        }
    }
}
