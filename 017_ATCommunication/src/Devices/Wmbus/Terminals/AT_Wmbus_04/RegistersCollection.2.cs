using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;
using Clock = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Clock;
using DefLeakage = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.DefLeakage;
using DeviceEvents = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.DeviceEvents;
using Flow10Sec = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Flow10Sec;
using FlowPeak = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.FlowPeak;
using FlowVar = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.FlowVar;
using MonthlyVolume = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.MonthlyVolume;
using Pulse = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Pulse;
using RssiThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.RssiThreshold;
using SumMaxPlus = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.SumMaxPlus;
using SumMinPlus = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.SumMinPlus;
using Temperature = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Temperature;
using ThresholdMax = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.ThresholdMax;
using ThresholdMin = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.ThresholdMin;
using ThresholdStop = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.ThresholdStop;
using Volume = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Volume;
using VolumeHistory = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.VolumeHistory;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04
{
    /// <summary>
    /// Kolekcja rejestrów
    /// </summary>
    public class RegistersCollection : Terminals.AT_Wmbus_08.RegistersCollection
    {
        #region Constructors

        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        #endregion

        #region Overrides of RegistersCollection

        /// <summary>
        /// Inicjalizacja rejestrów
        /// </summary>
        /// <returns>Rejestry</returns>
        protected override IList<IRegister> GetRegisters()
        {
            // One pulse register is shared by every volume and flow register, so a weight change
            // applies to all of them at once.
            var pulse = new Pulse(AvailablePulseWeights);
            // The stop threshold is created before the leakage definition because that register
            // depends on it.
            var thresholdStop = new ThresholdStop(pulse);
            // One events register is shared by all alarm-related registers so they report into the
            // same event set.
            var deviceEvents = new DeviceEvents();
            // The same clock instance feeds the monthly and history registers, which derive read
            // dates from it.
            var clock = new Clock();

            // Register order follows the numbers in the comments; keep it ascending when adding
            // entries.
            return new IRegister[]
                   {
                       /*0*/ clock, // zegar
                       /*1*/ new StandstillDays(), // czas postoju
                       /*2*/ new Volume(pulse), // wolumen
                       /*5*/ new MonthlyVolume(clock, pulse), // wolumen miesięczny
                       /*7*/ new VolumeHistory(clock, pulse), // wolumen historyczny
                       /*9*/ new Flow10Sec(pulse), // przepływ 10s
                       /*13*/ new ThresholdMin(pulse), // próg - przepływ minimalny
                       /*14*/ new ThresholdMax(pulse), // próg - przepływ maksymalny
                       /*15*/ new FlowVar(pulse), // próg - zmienność przepływu
                       /*16*/ thresholdStop, // próg - przepływ zerowy
                       /*17*/ new DefLeakage(pulse, thresholdStop), // próg - minimalny przepływ nocny
                       /*19*/ new CfgFramePower(), // konfiguracja - moc sygnału radiowego transmisji konfiguracji
                       /*20*/ new CfgFramePeriod(), // konfiguracja - czas transmisji ramki konfiguracji
                       /*21*/ new WmbusFramePower(), // konfiguracja - moc sygnału radiowego normalnej transmisji wMbus
                       /*22*/ new WmbusFramePeriod(), // konfiguracja - okres nadawania ramek normalnej transmisji (domyślnie 30 s)
                       /*23*/ new WmbusFrameConfiguration(),
                       /*25*/ pulse, // konfiguracja - ustawienie ekwiwalentu impulsów
                       /*29*/ new RssiThreshold(), // próg - minimalna wartość sygnału radiowego(rssi) odbieranego przez terminal M-Bus
                       /*30*/ new ActivationDays(), // czas powrotu terminala do normalnej pracy
                       /*41*/ new WorkHours(), // czas pracy (równomierny, poranny, poranny i popołudniowy, dowolny do 4x6 godz.)
                       /*42*/ new LogOnDay(), // dzień utworzenia archiwalnego odczytu (miesięczny, historyczny)

                       /*69*/ deviceEvents, // zdarzenia

                       /*71*/ new ExtrAmount(deviceEvents),
                       /*72*/ new ExtrFirstOccurence(deviceEvents),
                       /*73*/ new BorAmount(deviceEvents),
                       /*74*/ new BorFirstOccurence(deviceEvents),
                       /*75*/ new WdrAmount(deviceEvents),
                       /*76*/ new WdrFirstOccurence(deviceEvents),
                       /*83*/ new VoltageFirstOccurence(deviceEvents), // dzień i godzina ustalenia wpisania informacji o niskim napięciu baterii

                       /*96*/ new FlowPeak(pulse), // odczyt impulsów szczytowych dzisiaj (wartość w poszczególnych 5-minutowych przedziałach bieżącego dnia
                       /*97*/ new LeakeageFirstOcurence(deviceEvents), // dzień i godzina poprzedzającego wystąpienia wycieku
                       /*102*/ new SumMaxPlus(pulse, deviceEvents), // bieżący miesięczny maksymalny przepływ nocny
                       /*108*/ new MaxFlowFirstOcurence(deviceEvents), // Dzień i godzina ustalenia pierwszego wystąpienia wycieku bieżącego

                       /*112*/ new Temperature(), // odczyt temperatury - chwilowy
                       /*124*/ new ClientDeviceNumber(), // numer urządzenia - numer klienta
                       /*127*/ new PinCode(), // PIN (liczba 2B → format numeryczny 0000…65535)
                       /*128*/ new Control(), // kontrola urządzenia
                       /*130*/ new BatteryDays(), // przewidywalny czas pracy na baterii

                       /*163*/ new OsCcal(),

                       /*176*/ new SumMinPlus(pulse, deviceEvents), // bieżący miesięczny minimalny przepływ nocny
                       /*183*/ new MinFlowFirstOccurence(deviceEvents), // dzień i godzina ustalenia pierwszego wystąpienia wycieku bieżącego
                       /*196*/ new LeakageDuration(deviceEvents),
                       /*254*/ new BootVersion()
                   };
        }
        
        #endregion
    }
}
