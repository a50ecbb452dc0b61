/*
 * Converts three raw detector bytes into temperatures by linear formulas.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Detektory drgań – temperatura na detektorze [°C].</summary>  
    public class DetectorsDiagnostics : AT_Wmbus_08.Registers.DetectorsDiagnostics
    {
        #region Overrides of DetectorsDiagnostics

        protected override decimal[] OnDecode(byte[] data)
        {
            // Needs at least three bytes. For example, byte 10 in slot 0 gives -13.81 + 24.48 =
            // 10.67, and 0 in slot 2 gives 80.74.
            return new[]
                {
                    -1.381m*data[0] + 24.48m,
                    -1.381m*data[1] + 24.48m,
                    -1.245m*data[2] + 80.74m
                };
        }

        #endregion
    }
}
