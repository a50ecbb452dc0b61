/*
 * Attribute holding a required name and description for whatever it decorates. Neither may be
 * null, and the one-argument constructor supplies an empty description. The class is marked
 * obsolete, so every use draws a compiler warning.
 */
using System;

namespace Apt.Utils {
    [Obsolete("Klasa była używana w EnumExtensions, ale ktoś (nie ja) usunął z niego metodę, która zwracała ten atrybut, więc ta klasa też już nie jest potrzebna.")]
    public class CustomNameAttribute : Attribute {
        public String Name { get; private set; }

        public String Description { get; private set; }

        public CustomNameAttribute(String name, String description) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            if (description == null) {
                throw new ArgumentNullException("description");
            }
            Name = name;
            Description = description;
        }

        public CustomNameAttribute(String name) : this(name, String.Empty) { }
    }
}
