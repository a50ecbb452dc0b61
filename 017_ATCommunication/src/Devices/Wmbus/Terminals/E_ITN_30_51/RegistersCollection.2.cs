/*
 * Register collection for the E_ITN_30_51 meter. It declares seven read-only registers. Decode
 * wraps the frame's manufacturer data in a ManufacturerSpecific object that is handed this
 * collection. Decode never throws; failures are recorded in Error. Disposing drops the
 * ManufacturerSpecific reference before the base dispose runs.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {

        /// <summary>
        /// Created empty by the constructor, so it is non-null after construction.
        /// </summary>
        public List<Protocols.Wmbus.Parameters.Parameter> ReadParameters { get; private set; }
        public override UnsupportedRegisters UnsupportedRegisters { get { return null; } }
        public ManufacturerSpecific ManufacturerSpecific { get; private set; }

        public RegistersCollection()
        {
            this.ReadParameters = new List<Communication.Protocols.Wmbus.Parameters.Parameter>();
        }

        protected override IList<IRegister> GetRegisters()
        {
            return new IRegister[]
            {
                    // only read registers (others are read during remote read (manufacturer spec. data));
                new SettlementDate(),
                new BearingsPrevYear(),
                new SealDamageDate(),
                new BearingsActualYear(),
                new ReadDate(),
                new AverageTempPrevYear(),
                new AverageTempActualMonth()
            };
        }

        public void Decode(AT.Communication.Protocols.Wmbus.Frame frame)
        {
            try
            {
                // A missing frame, missing application data, or application data already flagged
                // with an error returns early. ManufacturerSpecific and Error are then left as
                // they were.
                if (frame == null || frame.ApplicationData == null || frame.ApplicationData.HasError) return;

                // This cast expects a manufacturer-header payload; any other type throws
                // InvalidCastException, which the catch below absorbs.
                ManufacturerHeaderApplicationData appData = (ManufacturerHeaderApplicationData)frame.ApplicationData;

                // Drops the first byte of the manufacturer data and passes on the rest.
                var manSpecApplicationFrame = appData.ManufacturerData.GetSubArray(1, appData.ManufacturerData.Length - 1);

                this.ManufacturerSpecific = new ManufacturerSpecific(manSpecApplicationFrame, this);
            }
            catch (Exception ex)
            {
                // Any failure, including the cast or the sub-array, is stored here instead of
                // propagating. ManufacturerSpecific keeps its previous value, so callers must
                // inspect Error to detect a failed decode.
                this.Error = ex;
            }
        }

        protected override void OnDisposing()
        {
            // Cleared before the base dispose runs, so the collection no longer holds the decoded
            // manufacturer data.
            this.ManufacturerSpecific = null;

            base.OnDisposing();
        }
    }
}
