/*
 * Wraps a text reading as a parameter whose stored object is the string itself. StringToValue
 * passes the text through unchanged, so the base constructor's null check is what rejects a null
 * string.
 */
using AT.Models.Reads;

namespace AT.Models.Parameters
{
    public class Alphanumeric : ParameterBase
    {
        public Alphanumeric(Types type, string value, string devicePath, byte? tariff)
            : base(type, StringToValue(value), ValueTypes.Alphanumeric, null, devicePath, null, tariff, null,null)
        {

        }

        public Alphanumeric(Types type, string value)
            : this(type, value, (string)null)
        { }

        public Alphanumeric(Types type, string value, string devicePath)
            : base(type, StringToValue(value), ValueTypes.Alphanumeric, null, devicePath, null, null,null, null)
        {

        }

        #region base override
        public override string ValueToString()
        {
            return Value;
        }
        #endregion

        /// <summary>
        /// Hides the base object property with a typed view. It yields null if the public base
        /// setter later stored a non-string.
        /// </summary>
        public new string Value
        {
            get { return base.Value as string; }
        }

        #region Static
        public static string StringToValue(string strValue)
        {
            return strValue;
        }


        #endregion
    }
}
