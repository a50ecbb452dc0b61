/*
 * Command that writes configuration: the summer-time flag, reset settings and field list captured
 * at construction are passed to Device.GetWriteConfigurationFrame, and CommandBase decodes the
 * reply.
 */
using System.Collections.Generic;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class WriteConfiguration : CommandBase
    {
        private readonly bool _isShiftOfSummerTime;
        private readonly ResetSettings _resetSettings;
        private readonly IList<FieldBase> _fields;

        public WriteConfiguration(Device terminalDevice, bool isShiftOfSummerTime, ResetSettings resetSettings, IList<FieldBase> fields)
            : base(terminalDevice)
        {
            _isShiftOfSummerTime = isShiftOfSummerTime;
            _resetSettings = resetSettings;
            // Null becomes an empty list, so the frame builder always gets a list; resetSettings
            // is stored without such a check.
            _fields = fields ?? new List<FieldBase>();
        }

        #region Overrides of CommandBase

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetWriteConfigurationFrame(_isShiftOfSummerTime, _resetSettings, _fields);
        }

        #endregion
    }
}
