/*
 * Holds one log record as a tree node, with a child list created on demand and a Parent link that
 * AddChild sets. A leaf has no list at all, so HasChildren, ChildCount and GetChildren all depend
 * on whether a child was ever added.
 */
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;

namespace App {
    internal partial class TreeNodeData {
        internal LogEntry           Record;
        private List<TreeNodeData>  childPackets;
        internal TreeNodeData       Parent;
        internal TreeNodeData       Sibling;

        internal TreeNodeData(LogEntry record) {
            this.Record = record;
        }

        /// <summary>
        /// The list is created on the first AddChild, so leaves allocate no list.
        /// </summary>
        private List<TreeNodeData> ChildPacketsCreateIfNull() {
            if (childPackets == null) {
                childPackets = new List<TreeNodeData>(1);
            }

            return childPackets;
        }

        internal int ChildCount() {
            if (childPackets != null) {
                return childPackets.Count;
            }

            return 0;
        }

        internal IEnumerable<TreeNodeData> GetChildren() {
            // Returns the live list, or null for a leaf, so callers check HasChildren first.
            return childPackets;
        }

        internal bool HasChildren() {
            return childPackets != null;
        }

        internal LogEntry GetRecord() {
            return Record;
        }

        /// <summary>
        /// Parent is overwritten, but the node stays in the list of any earlier parent.
        /// </summary>
        internal void AddChild(TreeNodeData packet) {
            ChildPacketsCreateIfNull().Add(packet);
            packet.Parent = this;
        }

        internal TreeNodeData AddChild(LogEntry record) {
            TreeNodeData packet = new TreeNodeData(record);

            ChildPacketsCreateIfNull().Add(packet);
            packet.Parent = this;

            return packet;
        }

        public override string ToString() {
            // A node without a record shows as empty text.
            if (Record == null) {
                return string.Empty;
            }

            return Record.ToString();
        }
    }
}
