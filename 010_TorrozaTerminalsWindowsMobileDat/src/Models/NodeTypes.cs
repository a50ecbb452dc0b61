/*
 * Kinds of route nodes; Device reports PunktPomiarowy, and Unknown covers anything unmatched.
 */
namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public enum NodeTypes
    {
        GłównyWęzeł,
        Region,
        Miasto,
        Oddział,
        Studzienka,
        Budynek,
        Klatka,
        Lokal,
        PunktPomiarowy,
        Grupa,
        Ulica,
        Unknown
    }
}
