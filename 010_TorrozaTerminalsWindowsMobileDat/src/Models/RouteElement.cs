/*
 * Base for tree elements that wrap one typed DataRow. Its constructor stores the row before
 * calling the subclass's AddChildren and then Initialize, so both can read DataRow; disposing
 * clears the row.
 */
using System.Data;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public abstract class RouteElement<T> : RouteObject where T : DataRow
    {
        protected abstract void AddChildren();

        public DataSet DataSet
        {
            get { return DataRow.Table.DataSet as DataSet; }
        }

        public T DataRow { get; private set; }

        protected RouteElement(RouteObject parent, T dataRow)
            : base(parent)
        {
            DataRow = dataRow;
            AddChildren();
            Initialize();
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            DataRow = default(T);
        }
    }
}
