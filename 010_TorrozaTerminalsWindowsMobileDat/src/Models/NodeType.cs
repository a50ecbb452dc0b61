/*
 * Pairs each NodeTypes value with a display text (Opis) and supplies a list of all listed types.
 * Instances are equal, and sort, by the numeric enum value. Comparing with an object that is not a
 * NodeType falls back to an ordinal comparison of the two ToString texts.
 */
using AT.Utils;
using System;
using System.Collections.Generic;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public class NodeType : IEquatable<NodeType>, IComparable<NodeType>, IComparable
    {
        /// <summary>
        /// Builds a new list on every access, so callers may change it freely.
        /// </summary>
        public static List<NodeType> GetAllNodeTypes
        {
            get
            {
                return new List<NodeType>
                {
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
            }
        }

        public NodeTypes Type { get; private set; }

        /// <summary>
        /// Any value not listed in the switch gets an empty string.
        /// </summary>
        public string Opis
        {
            get
            {
                switch (Type)
                {
                    case NodeTypes.GłównyWęzeł: return "Główny węzeł";
                    case NodeTypes.Region: return "Region";
                    case NodeTypes.Oddział: return "Oddział";
                    case NodeTypes.Studzienka: return "Studzienka kanalizacyjna";
                    case NodeTypes.Budynek: return "Budynek";
                    case NodeTypes.Klatka: return "Klatka";
                    case NodeTypes.Lokal: return "Lokal";
                    case NodeTypes.PunktPomiarowy: return "Punkt pomiarowy";
                    case NodeTypes.Grupa: return "Grupa";
                    default: return "";
                }
            }
        }

        public NodeType(NodeTypes type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return Opis;
        }

        public bool Equals(NodeType other)
        {
            return Type == other.Type;
        }

        public int CompareTo(NodeType other)
        {
            // Orders by the byte value of the enum, not by the display text.
            return ((byte)Type).CompareTo((byte)other.Type);
        }

        public int CompareTo(object obj)
        {
            var nt = obj as NodeType;
            // A NodeType argument goes to the typed comparison; anything else is compared
            // ordinally by its string text.
            return nt != null ? CompareTo(nt) : String.CompareOrdinal(ToString(), obj.ToString());
        }
    }
}
