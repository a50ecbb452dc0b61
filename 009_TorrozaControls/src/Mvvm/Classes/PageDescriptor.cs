/*
 * Builds a paged, sorted and filtered query over an IQueryable from descriptor lists, using
 * System.Linq.Dynamic.Core to turn text expressions into Where and OrderBy calls. GetQuery runs
 * the filter pass first, then orders by the joined sort descriptors, then skips First rows and
 * takes Count rows. The filter pass turns each usable FilterDescriptor into a clause joined with
 * "and", and passes values as numbered parameters rather than writing them into the text.
 * SortDescriptor holds one member name and its direction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;

namespace Torroza.Controls.Mvvm.Classes
{
    public class PageDescriptor<T>
    {
        #region Properties

        /// <summary>
        /// Number of rows skipped; with Count 10, a First of 20 returns rows 21 to 30 of the
        /// ordered result.
        /// </summary>
        public int? First { get; set; }

        public int? Count { get; set; }

        public bool IncludeTotalRowCount { get; set; }

        private List<SortDescriptor> _sortDescriptors;

        public List<SortDescriptor> SortDescriptors
        {
            get
            {
                // Created on first access, so callers can add to the list without a null check.
                return _sortDescriptors ?? (_sortDescriptors = new List<SortDescriptor>());
            }
        }

        private List<FilterDescriptor> _filterDescriptors;
        public List<FilterDescriptor> FilterDescriptors
        {
            get
            {
                return _filterDescriptors ?? (_filterDescriptors = new List<FilterDescriptor>());
            }
        }

        #endregion

        #region Constructor

        public PageDescriptor(int first, int count, List<SortDescriptor> sortDescriptors, List<FilterDescriptor> filterDescriptors)
        {
            First = first;
            Count = count;

            _filterDescriptors = filterDescriptors;
            _sortDescriptors = sortDescriptors;
            // Null lists are replaced with empty ones so the Any check below and the query methods
            // work on empty lists.
            if (_sortDescriptors == null) _sortDescriptors = new List<SortDescriptor>();
            if (_filterDescriptors == null) _filterDescriptors = new List<FilterDescriptor>();
            // With no sort given, rows are ordered by Id ascending, so the element type needs an
            // Id member for GetQuery to succeed, and Skip and Take act on a defined order.
            if (_sortDescriptors.Any() == false)
            {
                SortDescriptors.Add(new SortDescriptor("Id", "asc"));
            }
        }

        #endregion

        public System.Linq.IQueryable<T> GetQuery(System.Linq.IQueryable<T> query)
        {
            query = GetQueryWithFilterOnly(query);

            if (SortDescriptors.Any())
            {
                // Produces text such as "Name Ascending, Id Descending", because each Direction is
                // formatted by its enum name.
                query = query.OrderBy(string.Join(", ", SortDescriptors.Select(e => string.Format("{0} {1}", e.Member, e.Direction))));
            }

            // Skip and Take run after ordering, and Skip before Take, so a page is cut from the
            // sorted rows.
            if (First.HasValue) query = query.Skip(First.Value);
            if (Count.HasValue) query = query.Take(Count.Value);

            return query;
        }
        public System.Linq.IQueryable<T> GetQueryWithFilterOnly(System.Linq.IQueryable<T> query)
        {
            // Descriptors named ShowOnlyOneReadPerMeter never become clauses; if they are the only
            // ones, the query is returned unchanged.
            if (FilterDescriptors.Any(e => e.PropertyName != "ShowOnlyOneReadPerMeter"))
            {
                var parameters = new List<object>();
                var parameterIndex = 0;
                string whereClause = string.Empty;
                foreach (var filterDescriptor in FilterDescriptors)
                {
                    if (filterDescriptor.PropertyName != "ShowOnlyOneReadPerMeter")
                    {
                        object value;
                        switch (filterDescriptor.FilterType)
                        {
                            case FilterType.DateTime:
                                value = filterDescriptor.GetDateTimeValue();
                                break;
                            case FilterType.Boolean:
                                value = filterDescriptor.GetBooleanValue();
                                break;
                            case FilterType.Long:
                                value = filterDescriptor.GetLongValue();
                                break;
                            case FilterType.Int:
                                value = filterDescriptor.GetIntValue();
                                break;
                            case FilterType.AlarmType:
                                value = filterDescriptor.GetAlarmTypeValue();
                                break;
                            case FilterType.DeviceType:
                                value = filterDescriptor.GetDeviceTypeValue();
                                break;
                            case FilterType.ReadType:
                                value = filterDescriptor.GetReadTypeValue();
                                break;
                            case FilterType.LocationType:
                                value = filterDescriptor.GetLocationTypeValue();
                                break;
                            case FilterType.MeasuredValue:
                                value = filterDescriptor.GetMeasuredValueValue();
                                break;
                            default:
                                value = filterDescriptor.GetStringValue();
                                break;
                        }

                        // A null value drops the filter without using a parameter number, so each
                        // @N stays aligned with its slot in parameters. Example: Name Contains
                        // "ab" followed by Id IsGreaterThan 5L with FilterType Long gives
                        // "Name.Contains(@0) and Id > @1" (with leading spaces) and parameters
                        // ["ab", 5L].
                        if (value != null)
                        {
                            parameters.Add(value);
                            whereClause = string.Format((filterDescriptor.Operator == FilterOperator.Contains || filterDescriptor.Operator == FilterOperator.StartsWith || filterDescriptor.Operator == FilterOperator.EndsWith) ? "{0} {1} {2}.{3}(@{4})" : "{0} {1} {2} {3} @{4}",
                                whereClause,
                                whereClause == string.Empty ? string.Empty : "and",
                                filterDescriptor.PropertyName,
                                filterDescriptor.GetSqlOperator(),
                                parameterIndex++);
                        }
                    }
                }

                // Skipped when every usable descriptor had a null value, which leaves the query
                // unfiltered.
                if (!string.IsNullOrEmpty(whereClause))
                    query = query.Where(whereClause, parameters.ToArray());
            }
            return query;
        }
    }

    public class SortDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection Direction { get; set; }

        public SortDescriptor()
        {

        }
        public SortDescriptor(string member, string direction = "asc") : this()
        {
            Member = member;
            // Matches "asc" in any letter case; any other text, such as "desc" or a typo, gives
            // Descending.
            Direction = (direction.ToUpper() == "ASC" ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }
    }
}
