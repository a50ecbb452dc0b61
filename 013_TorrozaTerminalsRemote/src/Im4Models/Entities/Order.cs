/*
 * Represents an order as the root of a route's statistics, holding a device count and counters for
 * successful, event and exception reads. Create sets only Id and Name, so every counter starts at
 * zero until the matching setter is called; the conversion code sets the device count and resets
 * the success and event counts.
 */
using System;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    public class Order : IEquatable<Order>, IStatisticsRoute, IDescription
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
        
        public int DeviceCount { get; set; }

        public int SuccessReadCount { get; set; }

        public int EventsReadCount { get; set; }

        public int ExceptionsReadCount { get; set; }

        public static Order Create(Guid id, string name)
        {
            return new Order
            {
                Id = id,
                Name = name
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
        /// Compares Id, Name, DeviceCount, SuccessReadCount and EventsReadCount, so two orders with
        /// the same Id but different counters are unequal, while ExceptionsReadCount is ignored.
        /// </summary>
        public bool Equals(Order order)
        {
            if (order != null)
            {
                if (order.Id.Equals(Id))
                {
                    if (order.Name.Equals(Name))
                    {
                        if (order.DeviceCount.Equals(DeviceCount))
                        {
                            if (order.SuccessReadCount.Equals(SuccessReadCount))
                            {
                                if (order.EventsReadCount.Equals(EventsReadCount))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Any object that is not an Order, including null, compares as unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var n = obj as Order;
            return n != null && Equals(n);
        }

        public override int GetHashCode()
        {
            // Hashing uses only Id, so orders that differ only in their counters share a hash
            // code, which is allowed because Equals also requires matching Ids.
            return Id.GetHashCode();
        }
    }
}
