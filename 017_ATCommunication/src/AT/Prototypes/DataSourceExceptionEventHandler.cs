/*
 * Callback carrying an exception; IDataSource raises it through its OnException event.
 */
using System;

namespace AT.Prototypes
{
    public delegate void DataSourceExceptionEventHandler(Exception e);
}
