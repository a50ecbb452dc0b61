/*
 * Holds an arbitrary object, such as a decoded string or raw byte array, with no conversion of its
 * own. ToString renders it for display, giving byte arrays special treatment.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeCommon : TypeBase
    {
        protected TypeCommon(TypeBase value)
            : base(value)
        {
        }
        public TypeCommon(object value)
        {
            this.ObjectValue = value;
        }

        private Boolean _invalid;
        public override Boolean Invalid
        {
            get
            {
                return _invalid;
            }
            set { _invalid = value; }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (this.Invalid) { return "Invalid"; }
            if (ObjectValue == null) { return String.Empty; }
            // Byte arrays go through ArrayExtension.ToString, since an array's own ToString shows
            // only its type name.
            if (ObjectValue is byte[]) { return ArrayExtension.ToString((byte[])ObjectValue); }
            return ObjectValue.ToString();
        }

        public sealed override Object ObjectValue
        {
            get;
            set;
        }
    }
}
