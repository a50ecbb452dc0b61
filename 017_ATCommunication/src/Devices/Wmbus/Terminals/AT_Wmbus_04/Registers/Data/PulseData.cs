using AT.Meters;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data
{
    ///<summary>
    ///Provides information about device`s pulse properties.
    ///</summary>
    public class PulseData
    {
        ///<summary>
        ///Wartość impulsowania [m3/imp].
        ///</summary>
        public decimal PulseWeight { get; private set; }

        ///<summary>
        ///Listwa_X_Y
        ///</summary>
        public WaterMeterPulseTypes Type { get; private set; }

        ///<summary>
        ///Creates a new instance of the <see cref = "PulseData" /> class.
        ///</summary>
        public PulseData(WaterMeterPulseTypes type)
        {
            Type = type;

            // The weight is fixed by the pulse type and never changes after construction.
            PulseWeight = WaterMeterPulse.GetPulseWeight(Type);
        }

        public override string ToString()
        {
            return string.Format("{0} m³/imp", PulseWeight);
        }
    }
}
