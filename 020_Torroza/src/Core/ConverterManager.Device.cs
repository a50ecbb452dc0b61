/*
 * Opens the radio converter for ConverterManager. It opens a serial data source on the port named
 * in the settings, builds a converter of the configured type on it, and sends a status request
 * whose answer decides whether the converter is kept. If no answer comes, both are disposed again.
 * CloseConverter disposes whatever is left in Converter and _dataSource.
 */
using System;
using System.Threading;
using AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02;
using Torroza.Core.Devices;

namespace Torroza.Core.Managers
{
    public partial class ConverterManager
    {
        private SerialPortDataSource _dataSource;

        public Device Converter { get; private set; }

        /// <summary>Opens the converter type and port named in the settings; it counts as there once it answers a status request.</summary>
        partial void OpenConverter(ref bool opened)
        {
            var settings = SettingsManager.Current;
            // With no port in the settings, nothing is opened and opened stays false.
            if (string.IsNullOrEmpty(settings.PortName))
                return;
            _dataSource = new SerialPortDataSource(settings.PortName, Device.SerialPortSettings.BaudRate);
            _dataSource.Open();
            // ConverterType 1 picks the AT_Wmbus_02_1 device; any other value, including the
            // default 0, picks AT_Wmbus_02.
            var converter = settings.ConverterType == 1
                ? new AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02_1.Device(new AT.Platforms.Cryptography.Aes(), _dataSource, TimeSpan.FromSeconds(10))
                : new Device(new AT.Platforms.Cryptography.Aes(), _dataSource, TimeSpan.FromSeconds(10));
            bool answered = false;
            using (var done = new ManualResetEvent(false))
            {
                // The handler records whether the status transaction succeeded and wakes the
                // waiting thread.
                AT.Communication.Devices.TaskCompletedEventHandler<TransactionCompletedArgs, AT.Communication.Protocols.BT1.Frame> completed = args => { answered = args.CompletedSuccesful; done.Set(); };
                converter.TransactionCompleted += completed;
                converter.ReadStatus();
                // Waits at most five seconds. If no completion has arrived by then, answered stays
                // false and the converter counts as absent.
                done.WaitOne(TimeSpan.FromSeconds(5));
                // Unsubscribing after the wait keeps a later completion from reaching the disposed
                // event.
                converter.TransactionCompleted -= completed;
            }
            if (answered)
                Converter = converter;
            else
            {
                converter.Dispose();
                // This also disposes the data source opened above.
                CloseConverter();
            }
            opened = answered;
        }

        partial void CloseConverter()
        {
            // The null checks make a repeated close harmless, and the converter is disposed before
            // the port it uses.
            if (Converter != null)
                Converter.Dispose();
            Converter = null;
            if (_dataSource != null)
                _dataSource.Dispose();
            _dataSource = null;
        }
    }
}
