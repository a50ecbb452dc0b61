/*
 * Gives the E-ITN 30.51 device the Eitn306 model and device type, and uses
 * RegistersCollectionBasic as its register set. Decoding runs in two steps: the frame first
 * decodes its application data, then the register set reads that data from the frame.
 */
using System.Linq;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
    /// <summary>
    /// E-ITN 30.6 allocator: the E-ITN 30.51 device with an AES key, whose manufacturer data is
    /// decoded by <see cref="RegistersCollectionBasic"/>.
    /// </summary>
    public class Device : E_ITN_30_51.Device
    {
        public new Eitn306 Model
        {
            get { return (Eitn306)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            Model = default(Eitn306);
        }

        public new Eitn306[] GetAvailableModels()
        {
            return EnumExtensionT<Eitn306>.GetAvailableValues().ToArray();
        }

        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.Eitn306; }
        }

        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            return new RegistersCollectionBasic();
        }

        protected override void OnDecode(Frame frame)
        {
            // The application data must be decoded before the registers read it.
            frame.DecodeApplicationData();
            ((RegistersCollectionBasic)Registers).Decode(frame);

            // The registers store an error instead of throwing it, and rethrowing it here makes a
            // bad frame fail the decode.
            if (Registers.HasError)
                throw Registers.Error;
        }
    }
}
