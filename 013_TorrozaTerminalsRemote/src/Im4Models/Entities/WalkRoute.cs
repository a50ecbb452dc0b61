/*
 * A walk route is one route under an order, carrying the same set of read counters as Order.
 * Create links it to its order by writing the order Id into both OrderId and ParentId. Unlike
 * Order, equality ignores the counters.
 */
using System;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    public class WalkRoute : IEquatable<WalkRoute>, IStatisticsRoute, IDescription
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable type, but Create always fills it with the order Id.
        /// </summary>
        public Guid? ParentId { get; set; }

        public Guid OrderId { get; set; }

        public string Name { get; set; }
        
        public int DeviceCount { get; set; }

        public int SuccessReadCount { get; set; }

        public int EventsReadCount { get; set; }

        public int ExceptionsReadCount { get; set; }


        /// <summary>
        /// Counters are left at zero; the conversion code copies the device and success counts from
        /// the order afterwards.
        /// </summary>
        public static WalkRoute Create(Guid id, string name, Guid orderId)
        {
            return new WalkRoute
            {
                Id = id,
                Name = name,
                OrderId = orderId,
                ParentId = orderId
            };
        }

        public void SetDeviceCount(int deviceCount)
        {
            DeviceCount = deviceCount;
        }

        public void SetSuccessReadCount(int successReadCount)
        {
            SuccessReadCount = successReadCount;
        }

        public void SetEventsReadCount(int errorReadCount)
        {
            EventsReadCount = errorReadCount;
        }

        public void SetExceptionsReadCount(int exceptionsReadCount)
        {
            ExceptionsReadCount = exceptionsReadCount;
        }

        
        /// <summary>
        /// Only Id and Name are compared, so routes with different counters or order links still
        /// count as equal.
        /// </summary>
        public bool Equals(WalkRoute route)
        {
            if (route != null)
            {
                if (route.Id.Equals(Id))
                {
                    if (route.Name.Equals(Name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            var n = obj as WalkRoute;
            return n != null && Equals(n);
        }

        public override int GetHashCode()
        {
            // Hashing by Id matches Equals, since equal routes must share an Id.
            return Id.GetHashCode();
        }
    }
}
