// Przestrzenie nazw, które pliki JaldaRa importują (using), choć nie wołają z nich niczego:
// MyBitConverter z ATCompactLib.Converters to Apt.Utils.Conversion.BitConverterExtension (alias w plikach, które go wołają).
namespace ATCompactLib.Converters
{
}

namespace ATCompactLib.Straty
{
}
