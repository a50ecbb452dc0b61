/*
 * Non-generic named list type holding ConditionalEventTrigger items.
 */
using System.Windows;

namespace Torroza.Controls.Classes
{
    public class ConditionalEventTriggerCollection : System.Collections.Generic.List<ConditionalEventTrigger>
    {
    }
}
