// Stand-in for the handheld terminal's own device check (the WorkAbout Pro terminal's register check; the
// terminal is not served): the member Torroza.Mobile's settings call, showing "-" for the registers.
using System.Windows.Forms;

namespace Torroza.Controls.Devices
{
    public static class WorkAboutPro
    {
        public static void CheckRegisters()
        {
            MessageBox.Show("WorkAbout Pro: -");
        }
    }
}
