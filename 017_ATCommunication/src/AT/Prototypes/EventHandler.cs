/*
 * Generic sender-plus-arguments callback whose argument type needs no EventArgs base.
 */
namespace AT.Prototypes
{
    public delegate void EventHandler<TEventArgs>(object sender, TEventArgs e);
}
