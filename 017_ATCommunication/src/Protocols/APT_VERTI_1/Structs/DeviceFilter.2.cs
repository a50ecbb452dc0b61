/*
 * Couples an AFields identity, built here from its three parts so that it carries the packed
 * comparison key, with the AFieldSwLb and AFieldSwUb bytes; only the constructor sets the
 * properties.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct DeviceFilter
    {
        #region Constructors

        public DeviceFilter(string mField, byte[] aFieldSerialNumber, byte aFieldDeviceType, byte aFieldSwLb, byte aFieldSwUb)
        {
            AFields = new AFields(mField, aFieldSerialNumber, aFieldDeviceType);
            AFieldSwLb = aFieldSwLb;
            AFieldSwUb = aFieldSwUb;
        }

        #endregion

        #region Properties

        public AFields AFields { get; private set; }
        public byte AFieldSwLb { get; private set; }
        public byte AFieldSwUb { get; private set; }

        #endregion
    }
}
