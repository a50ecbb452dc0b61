/*
 * Lists the registers this device exposes, giving the base collection one fresh instance of each
 * register class. Every call to GetRegisters builds a new array of new objects, so values decoded
 * into one set are not visible through another. Among the registers whose numbers appear here, the
 * list runs in ascending Number. It starts with DeviceSerialNumber at 3, reaches
 * GprsProgServerPort at 81, and ends with the virtual EventsDetails at 0xFF.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01
{
	public class RegistersCollection : AT.Communication.Registers.RegistersCollection
	{
		#region Overrides of RegistersCollection

		/// <summary>
		/// Returns null, so this collection supplies no unsupported-register set to the base class.
		/// </summary>
		public override AT.Communication.Registers.Coders.UnsupportedRegisters UnsupportedRegisters { get { return null; } }

		/// <summary>
		/// A register class takes part only if an instance of it is listed here. DeviceActualEvents
		/// and EventsDetails need no particular order between them, because EventsDetails reads the
		/// static table rather than the DeviceActualEvents instance.
		/// </summary>
		protected override IList<AT.Communication.Registers.IRegister> GetRegisters()
		{
            // The list follows register numbers. The device registers run from DeviceSerialNumber
            // (3) to DeviceBootloaderVersion (23), with Cnt1 and Cnt2 (14, 15) ahead of their
            // units (18, 19) and identifiers (20, 21). GSM registers follow from 35 to 57, then
            // GPRS registers from 64 to 81, whose four server and port pairs match
            // GprsNumberOfServers' cap of 4. Rtc through NumberOfSamples come next, and
            // EventsDetails is last. DeviceSerialNumber, DeviceCode, DeviceActualEvents,
            // DeviceVoltage, DeviceOperationTime, Cnt1 and Cnt2 report instant-read parameters,
            // while DeviceActualEvents and EventsDetails fill alarm details.
            return new AT.Communication.Registers.IRegister[]{ new SoftwareVersionNumber(), 
                                 new HardwareVersionNumber(), 
                                 new DeviceSerialNumber(),
                                 new DeviceCode(), 
                                 new DeviceName(), 
                                 new DeviceStoredEvents(), 
                                 new DeviceActualEvents(), 
                                 new DeviceVoltage(), 
                                 new DeviceCurrents(), 
                                 new DeviceEnergy(), 
                                 new DeviceOperationTime(), 
                                 new LowVoltageAlarmTresh(), 
                                 new EventsToSendMask(), 
                                 new Cnt1(), 
                                 new Cnt2(), 
                                 new IncCnt1(), 
                                 new IncCnt2(), 
                                 new Cnt1Unit(), 
                                 new Cnt2Unit(), 
                                 new Cnt1Uid(), 
                                 new Cnt2Uid(), 
                                 new DeviceTest(), 
                                 new DeviceBootloaderVersion(), 
                                 new NumberOfChanges(), 
                                 new TestInputsCounterAtTransmission(), 
                                 new SamplesBuffer(), 
                                 new GsmPinCode(), 
                                 new GsmPukCode(), 
                                 new GsmImei(), 
                                 new GsmIccid(), 
                                 new GsmState(), 
                                 new GsmErrors(), 
                                 new GsmRssi(), 
                                 new GsmLacCid(), 
                                 new GsmMonthlySmsLimit(), 
                                 new GsmNumberOfSmsSentInMonth(), 
                                 new GsmNumberOfPhones(), 
                                 new GsmPhoneNumber1(), 
                                 new GsmPhoneName1(), 
                                 new GsmPhoneNumber2(), 
                                 new GsmPhoneName2(), 
                                 new GsmPhoneNumber3(), 
                                 new GsmPhoneName3(), 
                                 new GsmPhoneNumber4(), 
                                 new GsmPhoneName4(), 
                                 new GsmBand(), 
                                 new GsmTransmissionStatus(), 
                                 new GsmTransmissionCounter(), 
                                 new GsmForcedTransmissionCounter(), 
                                 new GsmFailedTransmissionCounter(), 
                                 new GsmNumberOfRetransmissions(), 
                                 new GsmCurrentErrors(), 
                                 new GprsApnName(), 
                                 new GprsApnUsername(), 
                                 new GprsApnPassword(), 
                                 new GprsTransmissionTimeout(), 
                                 new GprsNumberOfServers(), 
                                 new GprsServer1(), 
                                 new GprsServer1Port(), 
                                 new GprsServer2(), 
                                 new GprsServer2Port(), 
                                 new GprsServer3(), 
                                 new GprsServer3Port(), 
                                 new GprsServer4(), 
                                 new GprsServer4Port(), 
                                 new GprsLocalIpAddr(), 
                                 new GprsTotalBytesSend(), 
                                 new GprsTotalBytesRcvd(), 
                                 new GprsProgServer(), 
                                 new GprsProgServerPort(), 
                                 new Rtc(), 
                                 new StartTime(), 
                                 new TransmissionClock(), 
                                 new MeasuringClock(), 
                                 new NumberOfSamples(), 
                                 new EventsDetails() };
		}
		#endregion
	}
}
