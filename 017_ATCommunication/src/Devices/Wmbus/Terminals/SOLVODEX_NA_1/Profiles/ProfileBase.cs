/*
 * Gives profiles a template: Decode runs the subclass's OnDecode and stores any exception in Error
 * instead of throwing.
 */
using System;
using AT.Communication.Reads;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles
{
    public abstract class ProfileBase : IProfile, IDisposable
    {
        #region IProfile members
        public ReadData[] Value { get; protected set; }
        public Exception Error { get; protected set; }
        public bool HasError
        {
            get { return Error!=null; }
        }
        public void Decode()
        {
            try
            {
                OnDecode();
                // Success clears the error from an earlier failed decode.
                Error = null;
            }
            catch (Exception e)
            {
                // OnDecode may have assigned Value before throwing, so Value can hold partial
                // results while HasError is true.
                Error = e;            
            }
        }
        #endregion
        #region Other methods 

        protected abstract void OnDecode();

        #endregion Other methods

        #region Dispose

        public abstract void Dispose();
        #endregion Dispose 
}
}
