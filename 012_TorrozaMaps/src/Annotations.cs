/*
 * An attribute with no members, allowed on methods only.
 */
using System;

namespace Torroza.Maps.Annotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
