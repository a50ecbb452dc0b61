/*
 * Maps byte keys to Parametr objects and adds no members of its own.
 */
using System.Collections.Generic;

namespace JaldaRa.Parametry
{
    public class ListaParametrów : Dictionary<byte, Parametr>
    { }
}
