/*
 * An exception carrying an AtErrorCodes value whose message comes from AtExceptionMessages,
 * formatted with arguments in the protected constructor. It also holds a key-value bag filled
 * through Add, and because it implements IEnumerable with Add, collection-initializer syntax works
 * on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AT.Communication.Exceptions
{
  public class AtException : Exception, IEnumerable
  {
    public AtException(AtErrorCodes errorCode)
      : base(AtExceptionMessages.GetMessage(errorCode))
    {
      _errorCode = errorCode;
    }

    public AtException(AtErrorCodes errorCode, Exception inner)
      : base(AtExceptionMessages.GetMessage(errorCode), inner)
    {
      _errorCode = errorCode;
    }

    protected AtException(AtErrorCodes errorCode, params object[] args)
      : base(string.Format(AtExceptionMessages.GetMessage(errorCode), args))
    {
      _errorCode = errorCode;
    }

    /// <summary>
    /// This hides Exception.Data with its own dictionary, and Add rejects null keys and values.
    /// </summary>
    public IDictionary Data
    {
      get { return _data; }
    }

    public void Add(object key, object value)
    {
      if (key == null)
        throw new ArgumentNullException("key");

      if (value == null)
        throw new ArgumentNullException("value");

      Data.Add(key, value);
    }

    public IEnumerator GetEnumerator()
    {
      return Data.GetEnumerator();
    }

    public AtErrorCodes ErrorCode { get { return _errorCode; } }

    private IDictionary _data = new Dictionary<object, object>();
    private readonly AtErrorCodes _errorCode;
  }
}
