/*
 * An immutable entry for ResetEvents: an event id plus two flags. The flags choose whether the
 * event's flags, its counters, or both are reset. The id and flags are set only in the
 * constructor.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
	public class ResetEventEntry
	{
	    public ResetEventsCodes Id { get; private set; }

	    public bool ResetFlags { get; private set; }

	    public bool ResetCounters { get; private set; }


        public ResetEventEntry(ResetEventsCodes id, bool resetFlags, bool resetCounters)
        {
            Id = id;
            ResetFlags = resetFlags;
            ResetCounters = resetCounters;
        }
    }
}
