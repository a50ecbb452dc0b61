/*
 * Holds the seven registers of this terminal type, numbered 0 to 6, and decodes incoming frames
 * for them. Decode takes the manufacturer data of a frame's application layer and drops its first
 * byte. It passes the rest, with this collection, to the ManufacturerSpecific constructor and
 * keeps the result in the ManufacturerSpecific property. A null frame, missing application data or
 * application data with an error is ignored without change.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        #region Properties

        public List<Parameter> ReadParameters { get; private set; }

        /// <summary>
        /// Zwraca null ze względu na brak rejestrów nierozpoznanych.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters => null;

        public ManufacturerSpecific ManufacturerSpecific { get; private set; }

        #endregion

        public RegistersCollection()
        {
            this.ReadParameters = new List<Parameter>();
        }

        protected override IList<IRegister> GetRegisters()
        {
            return new IRegister[] {
                new SettlementDate(),
                new BearingsPrevYear(),
                new SealDamageDate(),
                new BearingsActualYear(),
                new ReadDate(),
                new AverageTempPrevYear(),
                new AverageTempActualMonth()
            };
        }

        public void Decode(Frame frame)
        {
            try
            {
                if (frame == null || frame.ApplicationData == null || frame.ApplicationData.HasError)
                    return;

                // Application data of any other type fails this cast; like every exception here it
                // is stored in Error instead of thrown, so callers must check Error afterwards.
                var applicationData = (ManufacturerHeaderApplicationData)frame.ApplicationData;

                var manufacturerData = applicationData.ManufacturerData.GetSubArray(1, applicationData.ManufacturerData.Length - 1);
                this.ManufacturerSpecific = new ManufacturerSpecific(manufacturerData, this);
            }
            catch (Exception e)
            {
                this.Error = e;
            }
        }

        protected override void OnDisposing()
        {
            // Releases the decoded result before the base disposal runs.
            this.ManufacturerSpecific = null;

            base.OnDisposing();
        }
    }
}
