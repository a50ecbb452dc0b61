/*
 * Binds a tree element to its typed data row. The constructor sets the row before building
 * children and computing counts, because AddChildren reads the row.
 */
using System.Data;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public abstract class RouteElement<T> : RouteObject where T: DataRow
    {
        protected abstract void AddChildren();

        public DataSet DataSet
        {
            get
            {
                var dt = DataRow;
                return ((dt.Table.DataSet) as DataSet);
            }
        }

        public T DataRow { get; private set; }

        protected RouteElement(RouteObject parent, T dataRow ) : base( parent )
        {
            DataRow = dataRow;
            AddChildren();
            Initialize();
        }

        /// <summary>
        /// The base teardown runs first while the row is still set, and only then is the reference
        /// dropped.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            DataRow = null;
        }
    }
}
