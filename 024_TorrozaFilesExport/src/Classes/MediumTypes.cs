/*
 * Two medium kinds: ColdWater is 0 and HotWater is 1.
 */
namespace Torroza.Files.Export.Classes
{
    enum MediumTypes
    {
        ColdWater,
        HotWater
    }
}
