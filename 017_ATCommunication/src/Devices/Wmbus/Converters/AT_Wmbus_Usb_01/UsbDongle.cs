/*
 * Drives a USB dongle's pins through a serial port's DTR and RTS lines, using fixed pulse
 * sequences with sleeps between steps. UsbDongle works on an IDataSource directly and runs the
 * ResetBsLtoApp sequence on construction when the port is open. UsbDongleProcedure repeats that
 * same sequence through abstract SetRts and SetDtr calls, so a subclass decides how the lines are
 * driven. Each sequence runs synchronously on the calling thread.
 */
using AT.Prototypes;
using Apt.Utils.Threading;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_Usb_01
{
    public class UsbDongle
    {
        private readonly IDataSource _serialPort;
        /// <summary>
        /// Flips every level in both pin setters. Each sequence sets it first, so one sequence's
        /// setting never carries into the next.
        /// </summary>
        private bool _invert;

        /// <summary>
        /// Runs the reset purely through the constructor; the instance is then discarded.
        /// </summary>
        public static void RunProcedure(IDataSource serialPort)
        {
            new UsbDongle(serialPort);
        }

        public UsbDongle(IDataSource serialPort)
        {
            _serialPort = serialPort;
            // A null or closed port is left untouched, and no sequence runs.
            if (_serialPort is null == false && _serialPort.IsOpen)
            {
                ResetBsLtoApp();
            }
        }

        /// <summary>
        /// With invertDtr true and _invert false, DtrEnable ends up as !level; with both true, the
        /// two inversions cancel and DtrEnable equals level.
        /// </summary>
        private void SetRsTpin(bool level, bool invertDtr)
        {
            if (_invert)
            {
                level = !level;
            }

            if (invertDtr)
            {
                _serialPort.DtrEnable = !level;
            }
            else
            {
                _serialPort.DtrEnable = level;
            }
        }

        /// <summary>
        /// RTS is inverted here: a true level clears RtsEnable, unless _invert flips it back.
        /// </summary>
        private void SetTesTpin(bool level)
        {
            if (_invert)
            {
                level = !level;
            }

            _serialPort.RtsEnable = !level;
        }

        /// <summary>
        /// Eight pin steps with 10 ms between them, followed by 300 ms, about 380 ms in total. The
        /// order of the TesT and RsT transitions is the pattern itself, so reordering steps changes
        /// what the dongle sees.
        /// </summary>
        public void ResetBsLtoApp()
        {
            _invert = false;

            SetTesTpin(false);
            SetRsTpin(true, true);
            Sleep(10);
            SetTesTpin(true);
            SetRsTpin(false, true);
            Sleep(10);
            SetTesTpin(false);
            SetRsTpin(false, true);
            Sleep(10);
            SetTesTpin(false);
            SetRsTpin(true, true);
            Sleep(10);
            SetTesTpin(false);
            SetRsTpin(true, true);
            Sleep(10);
            SetTesTpin(true);
            SetRsTpin(false, true);
            Sleep(10);
            SetTesTpin(false);
            SetRsTpin(false, true);
            Sleep(10);
            SetTesTpin(false);
            SetRsTpin(true, true);
            Sleep(10);

            // Delay za da se vleze vo aplikativniot mod
            Thread.Sleep(300);
        }

        /// <summary>
        /// Runs with _invert true, so every level written is the opposite of ResetBsLtoApp's
        /// mapping. The step sleeps add up to 311 ms before the final 300 ms wait.
        /// </summary>
        public void EnterBsl()
        {
            _invert = true;

            SetRsTpin(true, true);
            Sleep(1);
            SetRsTpin(false, true);
            SetTesTpin(false);
            Sleep(260);
            SetTesTpin(true);
            Sleep(10);
            SetTesTpin(false);
            Sleep(10);
            SetTesTpin(true);
            Sleep(10);
            SetRsTpin(true, true);
            Sleep(10);
            SetTesTpin(false);
            Sleep(10);

            // Delay za da se izleze vo BSL
            Thread.Sleep(300);
        }

        private void Sleep(int miliseconds)
        {
            Thread.Sleep(miliseconds);
        }
    }
    /// <summary>
    /// Produces the same pulse pattern as UsbDongle.ResetBsLtoApp with _invert false, handing
    /// SetRts and SetDtr the already inverted line state. Unlike UsbDongle, it has no trailing 300
    /// ms wait.
    /// </summary>
    public abstract class UsbDongleProcedure
    {
        protected abstract void SetRts(bool state);
        protected abstract void SetDtr(bool state);

        public void RunProcedure()
        {
            ResetBsLtoApp();
        }


        private void SetDtrPin(bool level, bool invertDtr)
        {
            SetDtr(invertDtr ? !level : level);
        }

        private void SetRtsPin(bool level)
        {
            SetRts(!level);
        }

        private void ResetBsLtoApp()
        {
            SetRtsPin(false);
            SetDtrPin(true, true);
            Sleep(10);
            SetRtsPin(true);
            SetDtrPin(false, true);
            Sleep(10);
            SetRtsPin(false);
            SetDtrPin(false, true);
            Sleep(10);
            SetRtsPin(false);
            SetDtrPin(true, true);
            Sleep(10);
            SetRtsPin(false);
            SetDtrPin(true, true);
            Sleep(10);
            SetRtsPin(true);
            SetDtrPin(false, true);
            Sleep(10);
            SetRtsPin(false);
            SetDtrPin(false, true);
            Sleep(10);
            SetRtsPin(false);
            SetDtrPin(true, true);
            Sleep(10);
        }
        private void Sleep(int miliseconds)
        {
            System.Threading.Thread.Sleep(miliseconds);
        }
    }



}
