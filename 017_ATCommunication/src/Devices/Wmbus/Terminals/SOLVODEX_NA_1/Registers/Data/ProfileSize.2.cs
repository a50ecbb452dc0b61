/*
 * Pairs a profile type with a byte size; ToString prints the type name in upper case.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class ProfileSize
    {
        public ProfileTypes Type { get; set; }

        public byte Size { get; set; }

        public override string ToString()
        {
            return string.Format("format: {0}, size {1}", Type.ToString().ToUpper(), this.Size);
        }
    }
}
