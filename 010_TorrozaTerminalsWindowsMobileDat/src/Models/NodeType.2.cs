/*
 * Wraps a NodeTypes enum value so it can be shown with Polish display text, compared for equality
 * and sorted. Equality and typed ordering look only at the wrapped Type.
 */
using System;
using System.Collections.Generic;

namespace Torroza.Terminals.WindowsMobile.Database.Models {
    public class NodeType : IEquatable<NodeType>, IComparable<NodeType>, IComparable {
        /// <summary>
        /// Builds a new list on every read, so changing one returned list never affects the next
        /// call.
        /// </summary>
        public static List<NodeType> GetAllNodeTypes => new() {
            new NodeType(NodeTypes.Budynek),
            new NodeType(NodeTypes.GłównyWęzeł),
            new NodeType(NodeTypes.Grupa),
            new NodeType(NodeTypes.Klatka),
            new NodeType(NodeTypes.Lokal),
            new NodeType(NodeTypes.Oddział),
            new NodeType(NodeTypes.PunktPomiarowy),
            new NodeType(NodeTypes.Region),
            new NodeType(NodeTypes.Studzienka)
        };

        public NodeTypes Type { get; private set; }

        /// <summary>
        /// Any enum value not listed falls to the default arm and yields an empty string, which
        /// ToString then returns.
        /// </summary>
        public string Opis => Type switch {
            NodeTypes.GłównyWęzeł => "Główny węzeł",
            NodeTypes.Region => "Region",
            NodeTypes.Oddział => "Oddział",
            NodeTypes.Studzienka => "Studzienka kanalizacyjna",
            NodeTypes.Budynek => "Budynek",
            NodeTypes.Klatka => "Klatka",
            NodeTypes.Lokal => "Lokal",
            NodeTypes.PunktPomiarowy => "Punkt pomiarowy",
            NodeTypes.Grupa => "Grupa",
            _ => "",
        };

        public NodeType(NodeTypes type) {
            Type = type;
        }

        public override string ToString() {
            return Opis;
        }

        public bool Equals(NodeType other) {
            return Type == other.Type;
        }

        public int CompareTo(NodeType other) {
            // Orders by the enum's numeric value taken as a byte, not by Opis, so sorted lists
            // follow enum numbering rather than alphabetical text.
            return ((byte) Type).CompareTo((byte) other.Type);
        }

        /// <summary>
        /// Objects that are not NodeType are compared by their ToString text against Opis, using
        /// ordinal character order.
        /// </summary>
        public int CompareTo(object obj) {
            return obj is NodeType nodeTypeObj
                ? CompareTo(nodeTypeObj)
                : string.Compare(ToString(), obj.ToString(), StringComparison.Ordinal);
        }
    }
}
