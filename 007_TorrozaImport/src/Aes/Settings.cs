using Torroza.Import.Classes;
using System;
using System.Collections.Generic;

namespace Torroza.Import.Aes
{
    /// <summary>
    /// Настройки импорта ключей шифрования AES из Excel файла.
    /// Закладка с ключами первая, строка с заголовками колонок
    /// первая.
    /// </summary>
    public class Settings : ISettings, IDisposable
    {
		/// <summary>
		/// Only drops the Objects reference; the AesKeys held by Objects are not disposed here.
		/// </summary>
		public void Dispose()
		{
			Objects = null;
		}

		public List<int> RecordNumbersWithWarnings { get; set; }
        public List<int> RecordNumbersWithErrors { get; set; }
        public List<string> Lines { get; set; }
        public IObjects Objects { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Always reports TorrozaAes, and the setter discards any assigned value.
        /// </summary>
        public ImportTypes ImportType
        {
            get { return ImportTypes.TorrozaAes;}
            set{}
        }

        /// <summary>
        /// Creates every list and a fresh Objects, so none of them start as null.
        /// </summary>
        public Settings(string filePath)
        {
            FilePath = filePath;
            RecordNumbersWithWarnings = new List<int>();
            RecordNumbersWithErrors = new List<int>();
            Lines = new List<string>();
            Objects = new Objects();
        }
    }
}
