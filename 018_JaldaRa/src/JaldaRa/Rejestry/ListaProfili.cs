/*
 * A named list type for profiles that adds no members to List<Profil>.
 */
using System.Collections.Generic;


namespace JaldaRa.Rejestry
{
    public class ListaProfili : List<JaldaRa.Profile.Profil>
    { 
    }
}
