/*
 * Logger sink with three overloads: formatted text with an optional timestamp, a plain message, or
 * a file-name-and-message pair.
 */
using System.Collections.Generic;

namespace AT.Prototypes
{
    public interface IDataLogger
    {
        void WriteLine(string format, bool addTimeStamp, params object[] parameters);

        void WriteLine(string msg);

        void WriteLine(KeyValuePair<string, string> fileNameAndMsg);
    }
}
