/*
 * Base class for the converter's text commands. Decode stores the received text in Data and then
 * calls the subclass's OnDecode. Encode fills Data from OnStringEncode, and OnEncode turns Data
 * into bytes. Both public methods clear Exception first and pass any thrown exception to
 * OnExeceptionChanging rather than rethrowing it.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandData : CommandDataBase
    {
        #region Properties

        /// <summary>
        /// The command string, such as "#date"; Frame writes it at the start of every encoded line.
        /// </summary>
        public abstract string Code { get; }
        public string Data { get; protected set; }

        #endregion

        public override string ToString()
        {
            return string.Format("Command: {0}", Code);
        }

        #region Encode-Decode

        protected abstract void OnDecode(string encodedData);
        protected abstract string OnStringEncode();

        protected override byte[] OnEncode()
        {            
            // A null Data encodes as an empty array instead of throwing.
            return Data == null ? ArrayExtension.Empty : Data.GetBytes();
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            // The bytes are read as ASCII text and sent through Decode, so subclasses parse only
            // strings unless they override this method.
            Decode(encodedData.ToAsciiString());
        }

        public void Decode(string encodedData)
        {
            try
            {
                Exception = null;
                // Data is set before OnDecode runs, so it holds the raw text even when parsing
                // fails.
                Data = encodedData;
                OnDecode(encodedData);
            }
            catch (Exception e)
            {
                OnExeceptionChanging(e);
            }
        }

        public void Encode()
        {
            try
            {
                Exception = null;
                Data = OnStringEncode();
            }
            catch (Exception e)
            {
                OnExeceptionChanging(e);
            }
        }
    }
}
