/*
 * Declares a class with only an empty parameterless constructor and no state.
 */
using Torroza.Import.Classes;

namespace Torroza.Import.Aes
{
    public class ValidateXlsx
    {
        public ValidateXlsx()
        {
            
        }
    }
}
