/*
 * Lets the DevExpress tree list read a TreeNodeData tree in virtual mode. The control asks each
 * node for cell values by column and for its child list, and any edit is refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace App {
    internal partial class TreeNodeData : DevExpress.XtraTreeList.TreeList.IVirtualTreeListData {
        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info) {
            // This is the value for every column not set below, including 4, 5 and any index above
            // 10.
            info.CellData = this;

            switch (info.Column.AbsoluteIndex) {
                case 0: info.CellData = this; break;
                case 1: info.CellData = this; break;
                case 2: info.CellData = Record.id; break;
                // From here on, values are passed as ToString text; only id is passed as it is.
                case 3: info.CellData = Record.timestamp.ToString(); break;
                case 4:
                case 5:
                    {
                        break;
                    }
                case 6: info.CellData = Record.source; break;
                case 7: info.CellData = Record.category; break;
                case 8: info.CellData = Record.context; break;
                case 9: info.CellData = Record.sequence.ToString(); break;
                case 10: info.CellData = Record.depth.ToString(); break;
            }
        }

        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info) {
            // A null list marks a leaf; a node that has ever received a child hands over its live
            // list.
            info.Children = HasChildren() ? (IList)GetChildren() : null;
        }

        void DevExpress.XtraTreeList.TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info) {
            // Cells are read-only, so any edit the control attempts throws.
            throw new NotSupportedException();
        }
    }
}
