/*
 * Builds volume reads by pairing each MemoryVolume register with its MemoryDate register, and
 * re-decodes on every watermeter PropertyChanged. Pairing goes by register number. The results are
 * keyed by date, so duplicate dates keep the last volume found, and a volume without a usable date
 * is skipped. Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Communication.Reads;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Registers;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles
{
    public class MemoryVolumeDataProfile : ProfileBase
    {
        #region Constructors
        public MemoryVolumeDataProfile(Watermeter watermeter, IList<IRegister> registers)
	    {
            if (watermeter == null) throw new ArgumentNullException("watermeter");
            if (registers == null) throw new ArgumentNullException("registers");

            _watermeter = watermeter;
            _registers = registers;
            _watermeter.PropertyChanged += _watermeter_PropertyChanged;
	    }
        #endregion Constructors

        #region Events
        void _watermeter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Decode();
        }
        #endregion Events

        #region Other methods 

        protected override void OnDecode()
        {
            Dictionary<DateTime, ReadData> volumeDatas = new Dictionary<DateTime, ReadData>();

            for (int i = 0; i < _registers.Count; i++)
            {
                var register = _registers[i];
                if (register is MemoryVolume)
                {
                    var memoryVolume = register as MemoryVolume;
                    // Maps a volume register number to its date register number; for example,
                    // volume 0x93 gives 0x80 + 0x03 = 0x83.
                    var numberDate = (byte)(0x80 + (register.Number - 0x90));
                    // Takes the first register with that number; the as cast yields null when that
                    // register is not a MemoryDate.
                    var memoryDate = _registers.FirstOrDefault(r => r.Number == numberDate) as MemoryDate;
                    if (memoryDate != null && memoryDate.Value != null && memoryDate.Value.HasValue)
                    {
                        // An entry with an existing date replaces the earlier one, so the last
                        // matching volume in register order is kept.
                        volumeDatas[memoryDate.Value.Value] = new ReadData(memoryDate.Value.Value,
                                      ReadTypes.Profile,
                                      new List<ParameterBase>(){
                                        new Numeric(Types.Count, memoryVolume.Value, unit: Units.M3)});                        
                    }
                }
            }
            Value = volumeDatas.Values.ToArray();
        }
        #endregion
        #region Privates
        private readonly Watermeter _watermeter;
        private readonly IList<IRegister> _registers;
        #endregion
        #region Dispose

        public override void Dispose()
        {
            _watermeter.PropertyChanged -= _watermeter_PropertyChanged;
        }
        #endregion
    }
}
