/*
 * Enumerates gas meter nozzle variants, Nozzle100 through Nozzle720, numbered consecutively from
 * zero.
 */
namespace AT.Enums
{
    public enum GasMeterNozzleTypes
    {
        Nozzle100,
        Nozzle110,
        Nozzle130,
        Nozzle152,
        Nozzle160,
        Nozzle220,
        Nozzle250,
        Nozzle280,
        Nozzle300,
        Nozzle335,
        Nozzle720
    }
}
