/*
 * Languages the application can switch between, converted to culture names by
 * LanguageTypeToIetfStaticConverter.
 */
namespace Torroza.Assets.Languages
{
    public enum Types
    {
        Pl,
        En,
        Cs,
        Es,
        De,
        Ru,
        No,
        It,
        Se
    }
}
