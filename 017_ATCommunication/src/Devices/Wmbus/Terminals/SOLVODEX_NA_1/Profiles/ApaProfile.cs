/*
 * Rebuilds a list of volume reads from register data whenever the watermeter raises
 * PropertyChanged. Decoding scans the register list for VolumeData registers and merges their
 * ReadData entries, keyed by read date. The merged entries are published as Value. The handler
 * subscribed in the constructor is removed only in Dispose, so an undisposed profile keeps
 * re-decoding on every meter change.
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
    class ApaProfile : ProfileBase
    {
        #region Constructors

        public ApaProfile(Watermeter watermeter, IList<IRegister> registers)
        {
            if (watermeter == null) throw new ArgumentNullException("watermeter");
            if (registers == null) throw new ArgumentNullException("registers");

            _watermeter = watermeter;
            _registers = registers;
            _watermeter.PropertyChanged += _watermeter_PropertyChanged;
	    }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Any property change triggers a full re-decode; exceptions are caught by
        /// ProfileBase.Decode and stored in Error.
        /// </summary>
        void _watermeter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Decode();
        }

        #endregion Events

        #region Other methods

        protected override void OnDecode()
        {
            Dictionary<DateTime, ReadData> volumeDatas = new Dictionary<DateTime,ReadData>();

            for (int i = 0; i < _registers.Count; i++)
            {
                var register = _registers[i];
                if (register is VolumeData)
                {
                    var vd = (VolumeData) register;
                    if (vd.Value != null)
                    {
                        foreach (var volumeData in vd.Value)
                        {
                            // Entries sharing a ReadDate overwrite each other, so the one met last
                            // in register order wins.
                            volumeDatas[volumeData.ReadDate] = volumeData;
                        }
                    }
                }
            }
            // Dictionary.Values order is not sorted by date.
            Value = volumeDatas.Values.ToArray();
        }

        #endregion Other methods

        #region Privates

        private readonly Watermeter _watermeter;
        private readonly IList<IRegister> _registers;

        #endregion Privates

        #region Dispose

        public override void Dispose()
        {
            _watermeter.PropertyChanged -= _watermeter_PropertyChanged;
        }

        #endregion Dispose
    }
}
