/*
 * Byte codes 0 to 3 for profile storage: absolute value, positive or negative increments, or
 * signed difference.
 */
namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    /// <summary>
    /// Tryby inkrementacji profilu
    /// </summary>
    public enum ProfileIncrementModes : byte
    {
        AbsoluteValue = 0,
        PositiveIncerments = 1,
        NegativeIncements = 2,
        SignedDifference = 3
    }
}
