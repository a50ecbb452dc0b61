// Stand-in for ErikEJ's SqlCeBulkCopy: writes all rows of a DataTable into DestinationTableName in one transaction,
// columns matched by name, through the System.Data.SqlServerCe stand-in (SQLite).
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;

namespace ErikEJ.SqlCe
{
    public class SqlCeBulkCopy : IDisposable
    {
        private readonly SqlCeConnection _connection;

        public SqlCeBulkCopy(string connectionString) { _connection = new SqlCeConnection(connectionString); }

        public string DestinationTableName { get; set; }

        public void WriteToServer(DataTable table)
        {
            var columns = table.Columns.Cast<DataColumn>().ToList();
            if (_connection.State != ConnectionState.Open) _connection.Open();
            using (var transaction = _connection.BeginTransaction())
            using (var command = _connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", DestinationTableName,
                    string.Join(", ", columns.Select(c => "[" + c.ColumnName + "]")), string.Join(", ", columns.Select((c, i) => "@p" + i)));
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    command.Parameters.Clear();
                    for (var i = 0; i < columns.Count; i++) command.Parameters.Add("@p" + i, row[i]);
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        public void Close() => _connection.Close();

        public void Dispose() => _connection.Dispose();
    }
}
