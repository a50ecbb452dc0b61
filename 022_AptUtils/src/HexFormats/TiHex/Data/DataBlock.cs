namespace Apt.Utils.HexFormats.TiHex.Data
{
    using System;

    using Apt.Utils.Conversion;

    /// <summary>
    /// A contiguous run of bytes starting at Address. LastAddress is one past the last byte:
    /// Address 0x100 with 16 bytes gives 0x110.
    /// </summary>
    public class DataBlock
    {
		#region Public properties

        /// <summary>
        /// Pełny adres pierwszego elementu.
        /// </summary>
        public uint Address { get; private set; }

	    /// <summary>
	    /// Pełny adres ostatniego elementu.
	    /// </summary>
	    public uint LastAddress { get { return Address + (uint)this.Data.Length; } }

        /// <summary>
        /// Objętość danych.
        /// </summary>
        public byte[] Data { get; internal set; }

        #endregion

        #region Contruction
        /// <summary>
        /// Inicjalizuje obiekt określając jego dane oraz adres.
        /// </summary>
        /// <param name="address">Adres  bloku.</param>
        /// <param name="data">Znaczenie bajtu.</param>
        internal DataBlock(uint address, byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Address = address;
            this.Data = data;
        }

		/// <summary>
		/// Deep copy, so writes to the copy leave the source block unchanged.
		/// </summary>
		internal DataBlock(DataBlock dataBlock)
		{
			if (dataBlock == null)
			{
				throw new ArgumentNullException("dataBlock");
			}

			Address = dataBlock.Address;
			this.Data = new byte[dataBlock.Data.Length];
			Array.Copy(dataBlock.Data, 0, this.Data, 0, this.Data.Length);
		}
	    #endregion

        #region Public methods
        
        /// <summary>
        /// Wykonuje daną akcję na każdym elemencie danych.
        /// </summary>
        /// <param name="dataSize">Wielkość danych.</param>
        /// <param name="action">Akcja która zostanie wykonana na każdym elemencie.</param>
        public void Foreach(int dataSize, DataBlockHandler action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            // Calls action with consecutive (address, count) pieces of at most dataSize bytes; the
            // last piece may be shorter. If action returns false, the walk stops.
            var address = Address;
            var i = 0;

            while (i < this.Data.Length)
            {
                var rest = this.Data.Length - i;
                var count = rest >= dataSize ? dataSize : rest;
                
                if (!action(address, count))
                {
                    break;
                }
                
                i += count;
                address += (uint)count;
            }
        }

	    public byte[] GetDataChunk(uint address, int size)
	    {
		    // The address must lie inside the block and address + size within Data, otherwise
		    // Array.Copy throws.
		    var offset = (int)(address - Address);
		    var data = new byte[size];
		    Array.Copy(Data, offset, data, 0, size);
		    return data;
	    }

	    #endregion

		#region Internal methods
		/// <summary>
		/// Szybkie wpisywanie danych.
		/// </summary>
		/// <param name="source">Źródło danych.</param>
		/// <param name="sourceIndex">Indeks źródła od którego należy rozpocząć kopiowanie danych.</param>
		/// <param name="index">Indeks od którego należy wpisywać dane w tym bloku.</param>
		/// <param name="count">Ilość danych do skopiowania z bufora.</param>
		/// <param name="fillByte">Bajt wypełnienia.</param>
		internal void Write(byte[] source, int sourceIndex, int index, int count, byte fillByte)
		{
			// Writing past the end grows the block, and the gap between the old end and index is
			// filled with fillByte. For example, writing 2 bytes at index 6 into a 4-byte block
			// leaves bytes 4 and 5 as fillByte.
			EnsureCapacity(index + count, fillByte);
			Array.Copy(source, sourceIndex, Data, index, count);
		}
	    #endregion

		private void EnsureCapacity(int capacity, byte fillByte)
		{
			if (Data.Length < capacity)
			{
				var _newData = new byte[capacity];
				Array.Copy(Data, 0, _newData, 0, Data.Length);
				ArrayExtension.Fill(_newData, Data.Length, _newData.Length - Data.Length, fillByte);
				Data = _newData;
			}
		}
	}
}
