/*
 * Holds data about one tag in separate private fields, each written by a Set method and read back
 * by a matching Get or Is method. Setters store the given value as is, with no checks or
 * conversion, and nothing is derived. A getter therefore returns the last value set, or null or
 * false if none was set.
 */
namespace AT.Communication.Protocols.NfcV
{
    public class DeviceData
    {
        #region Private fields

        /// <summary>
        /// Stored as object, so GetCurrentTag returns it untyped and callers must cast it back to
        /// the type they set.
        /// </summary>
        private object     _currentTag;
        /// <summary>
        /// The descriptive values are all kept as strings in whatever format the caller supplies;
        /// nothing here parses them, so, for example, _memorySize is not a number.
        /// </summary>
        private string     _uid;
        private string     _techno;
        private string     _manufacturer;
        private string     _productName;
        private string     _dsfid;
        private string     _afi;
        private string     _memorySize;
        private string     _blockSize;
        private string     _icReference;
        /// <summary>
        /// The three flags start false, so IsBasedOnTwoBytesAddress, IsMultipleReadSupported and
        /// IsMemoryExceed2048BytesSize return false until their setters are called.
        /// </summary>
        private bool       _basedOnTwoBytesAddress;
        private bool       _multipleReadSupported;
        private bool       _memoryExceed2048BytesSize;

        #endregion Private fields

        #region Access to the fields

        /* Current tag */
        public void SetCurrentTag(object currentTag)
        {
            // Replaces any earlier tag without clearing the other fields, so values stored for a
            // previous tag remain until they are overwritten.
            _currentTag = currentTag;
        }
        public object GetCurrentTag()
        {
            return _currentTag;
        }

        /* UID */
        public void SetUid(string uid)
        {
            _uid = uid;
        }
        public string GetUid()
        {
            return _uid;
        }

        /* Techno */
        public void SetTechno(string techno)
        {
            _techno = techno;
        }
        public string GetTechno()
        {
            return _techno;
        }

        /* Manufacturer */
        public void SetManufacturer(string manufacturer)
        {
            _manufacturer = manufacturer;
        }
        public string GetManufacturer()
        {
            return _manufacturer;
        }

        /* Product model */
        public void SetProductName(string productName)
        {
            _productName = productName;
        }
        public string GetProductName()
        {
            return _productName;
        }

        /* Dsfid */
        public void SetDsfid(string dsfid)
        {
            _dsfid = dsfid;
        }
        public string GetDsfid()
        {
            return _dsfid;
        }

        /* Afi */
        public void SetAfi(string afi)
        {
            _afi = afi;
        }
        public string GetAfi()
        {
            return _afi;
        }

        /* Memory size */
        public void SetMemorySize(string memorySize)
        {
            _memorySize = memorySize;
        }
        public string GetMemorySize()
        {
            return _memorySize;
        }

        /* Block size */
        public void SetBlockSize(string blockSize)
        {
            _blockSize = blockSize;
        }
        public string GetBlockSize()
        {
            return _blockSize;
        }

        /* Ic reference */
        public void SetIcReference(string icReference)
        {
            _icReference = icReference;
        }
        public string GetIcReference()
        {
            return _icReference;
        }

        /* Based on two bytes address */
        public void SetBasedOnTwoBytesAddress(bool basedOnTwoBytesAddress)
        {
            _basedOnTwoBytesAddress = basedOnTwoBytesAddress;
        }
        public bool IsBasedOnTwoBytesAddress()
        {
            return _basedOnTwoBytesAddress;
        }

        /* Multiple reading supported */
        public void SetMultipleReadSupported(bool multipleReadSupported)
        {
            _multipleReadSupported = multipleReadSupported;
        }
        public bool IsMultipleReadSupported()
        {
            return _multipleReadSupported;
        }

        /* Memory is upper than 2048 bytes size */
        public void SetMemoryExceed2048BytesSize(bool memoryExceed2048BytesSize)
        {
            _memoryExceed2048BytesSize = memoryExceed2048BytesSize;
        }
        public bool IsMemoryExceed2048BytesSize()
        {
            return _memoryExceed2048BytesSize;
        }

        #endregion Access to the fields


    }
}
