/*
 * Builds this device type's register objects from a register number. CreateRegister casts the
 * number to RegisterCodes and returns a new instance of the matching register class, so every call
 * yields a fresh object rather than a shared one. Each register class supplies its own Number,
 * read-only flag and encoding. UnsupportedRegisters is likewise a newly constructed object on
 * every read.
 */
using System;

using AT.Communication.Devices.Tcp.APT_VERTI_2.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2
{
    internal class RegistersCollection : RegistersCollectionDictionary
    {
        #region Overrides of RegistersCollectionDictionary

        /// <summary>
        /// Returns a newly constructed object on each access, so callers get a separate instance
        /// every time.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return new UnsupportedRegisters(); }
        }

        protected override IRegister CreateRegister(byte number)
        {
            // Casting a byte to the enum never fails, even for undefined values; those reach the
            // default branch.
            switch ((RegisterCodes) number)
            {
                case RegisterCodes.FactoryNumber:
                    return new FactoryNumber();
                case RegisterCodes.Fw:
                    return new Fw();
                case RegisterCodes.Hw:
                    return new Hw();
                case RegisterCodes.Imei:
                    return new Imei();
                case RegisterCodes.Ccid:
                    return new Ccid();
                case RegisterCodes.PrimaryServer:
                    return new PrimaryServer();
                case RegisterCodes.BackupServer:
                    return new BackupServer();
                case RegisterCodes.NtpServer:
                    return new NtpServer();
                case RegisterCodes.ReconnectInterval:
                    return new ReconnectInterval();
                case RegisterCodes.ReconnectLimit:
                    return new ReconnectLimit();
                case RegisterCodes.TimeOnBackup:
                    return new TimeOnBackup();
                case RegisterCodes.AutoRebootPeriod:
                    return new AutoRebootPeriod();
                case RegisterCodes.AutoRebootMinutes:
                    return new AutoRebootMinutes();
                case RegisterCodes.NextAutoRebootDate:
                    return new NextAutoRebootDate();
                case RegisterCodes.SimPin:
                    return new SimPin();
                case RegisterCodes.Apn:
                    return new Apn();
                case RegisterCodes.ApnUser:
                    return new ApnUser();
                case RegisterCodes.ApnPassword:
                    return new ApnPassword();
                case RegisterCodes.Dns:
                    return new Dns();
                case RegisterCodes.SystemVoltage:
                    return new SystemVoltage();
                case RegisterCodes.ExternalVoltage:
                    return new ExternalVoltage();
                case RegisterCodes.Rssi:
                    return new Rssi();
                case RegisterCodes.Lac:
                    return new Lac();
                case RegisterCodes.Cid:
                    return new Cid();
                case RegisterCodes.Smoni:
                    return new Smoni();
                case RegisterCodes.AtCommand:
                    return new AtCommand();
                case RegisterCodes.DebugOptions:
                    return new DebugOptions();
                case RegisterCodes.RealTimeClock:
                    return new RealTimeClock();
                case RegisterCodes.MidletVersion:
                    return new MidletVersion();
                case RegisterCodes.MidletName:
                    return new MidletName();
                case RegisterCodes.MidletJarUrl:
                    return new MidletJarUrl();
                case RegisterCodes.MidledJarSize:
                    return new MidledJarSize();
                case RegisterCodes.UpdateJadUrl:
                    return new UpdateJadUrl();
                // Any number without a case throws ArgumentOutOfRangeException carrying that
                // number, so adding a register needs both a new class and a case here.
                default:
                    throw new ArgumentOutOfRangeException("number", number, null);
            }
        }

        #endregion
    }
}
