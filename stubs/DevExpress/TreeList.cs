// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { Empty, Cell }
    public enum LineStyle { Percent50 }

    public class VirtualTreeGetCellValueInfo
    {
        internal VirtualTreeGetCellValueInfo(TreeListColumn column) { Column = column; }
        public object CellData { get; set; }
        public TreeListColumn Column { get; }
    }

    public class VirtualTreeGetChildNodesInfo
    {
        public IList Children { get; set; }
    }

    public class VirtualTreeSetCellValueInfo { }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class CalcNodeHeightEventArgs : NodeEventArgs
    {
        internal CalcNodeHeightEventArgs(TreeListNode node, int height) : base(node) { NodeHeight = height; }
        public int NodeHeight { get; set; }
    }

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        internal CustomDrawNodeCellEventArgs(TreeListNode node, Graphics graphics, Rectangle bounds) : base(node)
        {
            Graphics = graphics;
            Bounds = bounds;
        }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
    }

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        internal GetCustomNodeCellStyleEventArgs(TreeListNode node, AppearanceObject appearance) : base(node) { Appearance = appearance; }
        public AppearanceObject Appearance { get; }
    }

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListColumn column, TreeListNode node) : base(node) { Column = column; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }

    public class GetStateImageEventArgs : NodeEventArgs
    {
        internal GetStateImageEventArgs(TreeListNode node) : base(node) { NodeImageIndex = -1; }
        public int NodeImageIndex { get; set; }
    }

    public class GetSelectImageEventArgs : GetStateImageEventArgs
    {
        internal GetSelectImageEventArgs(TreeListNode node) : base(node) { }
    }

    public class TreeListMenuEventArgs : EventArgs
    {
        internal TreeListMenuEventArgs(Point point) { Point = point; Allow = true; }
        public Point Point { get; }
        public bool Allow { get; set; }
    }

    public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
    public delegate void TreeListMenuEventHandler(object sender, TreeListMenuEventArgs e);

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    public class TreeListAppearance
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    public class TreeListOptionsBehavior
    {
        public bool AutoMoveRowFocus { get; set; }
        public bool Editable { get; set; }
        public bool EnableFiltering { get; set; }
        public bool ImmediateEditor { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public bool ResizeNodes { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowVertLines { get; set; }
    }

    /// <summary>
    /// A tree with columns over virtual data: the DataSource and every node's data implement
    /// IVirtualTreeListData, which gives each node's children and cell values. Nodes are made when
    /// first needed; RefreshDataSource reads the children again and keeps the nodes whose data is
    /// unchanged. Painted by hand: a header, then the visible rows from TopVisibleNodeIndex, the
    /// first visible column indented by level with an expand box and the select and state images.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        const int HeaderHeight = 20, Indent = 16;
        readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
        bool vOn, hOn;
        object dataSource;
        TreeListNode root, focused;
        TreeListColumn focusedColumn;
        List<TreeListNode> rows;
        int topIndex;

        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Columns = new TreeListColumnCollection(this);
            vScroll.ValueChanged += delegate { topIndex = vScroll.Value; Invalidate(); };
            hScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(vScroll);
            Controls.Add(hScroll);
        }

        public TreeListAppearance Appearance { get; } = new TreeListAppearance();
        public TreeListColumnCollection Columns { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public ImageCollection SelectImageList { get; set; }
        public ImageCollection StateImageList { get; set; }
        public LineStyle TreeLineStyle { get; set; }

        public event CalcNodeHeightEventHandler CalcNodeHeight;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event GetStateImageEventHandler GetStateImage;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event TreeListMenuEventHandler ShowTreeListMenu;
        public event GetSelectImageEventHandler GetSelectImage;

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                root = value == null ? null : new TreeListNode(this, null, value);
                FocusedNode = null;
                Changed();
            }
        }

        internal TreeListNode Root { get { return root; } }
        public TreeListNodes Nodes { get { return root == null ? new TreeListNodes() : root.Nodes; } }
        public int AllNodesCount { get { return Rows.Count; } }

        public int TopVisibleNodeIndex
        {
            get { return topIndex; }
            set
            {
                topIndex = value;
                UpdateScroll();
                Invalidate();
            }
        }

        public TreeListNode FocusedNode
        {
            get { return focused; }
            set
            {
                if (value == focused) return;
                focused = value;
                ScrollTo(value);
                Invalidate();
                if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(value));
            }
        }

        public TreeListColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { focusedColumn = value; Invalidate(); }
        }

        public void BeginUpdate() { }
        public void EndUpdate() { Invalidate(); }

        public void RefreshDataSource()
        {
            if (root != null) root.Refresh();
            if (focused != null && !focused.Attached()) FocusedNode = null;
            Changed();
        }

        public object GetDataRecordByNode(TreeListNode node) { return node.Data; }

        public TreeListColumn GetColumnByVisibleIndex(int index)
        {
            List<TreeListColumn> columns = VisibleColumns();
            return index >= 0 && index < columns.Count ? columns[index] : null;
        }

        public void MakeNodeVisible(TreeListNode node)
        {
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode) parent.Expanded = true;
            ScrollTo(node);
        }

        public void BestFitColumns(bool applyAutoWidth)
        {
            List<TreeListColumn> columns = VisibleColumns();
            foreach (TreeListColumn column in columns)
            {
                int width = TextRenderer.MeasureText(column.Caption ?? "", Font).Width;
                for (int i = topIndex, y = 0; i < Rows.Count && y < DataHeight; y += rows[i++].Height)
                    width = Math.Max(width, TextRenderer.MeasureText(Convert.ToString(DisplayValue(rows[i], column)), Font).Width
                        + (column == columns[0] ? Indentation(rows[i]) : 0));
                column.Width = width + 8;
            }
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var hit = new TreeListHitInfo();
            if (point.Y < HeaderHeight || point.X >= DataWidth) return hit;
            for (int i = topIndex, y = HeaderHeight; i < Rows.Count && y <= point.Y; y += rows[i++].Height)
                if (point.Y < y + rows[i].Height) hit.Node = rows[i];
            int x = X0;
            foreach (TreeListColumn column in VisibleColumns())
            {
                if (point.X >= x && point.X < x + column.Width) hit.Column = column;
                x += column.Width;
            }
            hit.HitInfoType = hit.Node != null && hit.Column != null ? HitInfoType.Cell : HitInfoType.Empty;
            return hit;
        }

        internal List<TreeListColumn> VisibleColumns()
        {
            return Columns.Where(c => c.Visible).OrderBy(c => c.Order).ToList();
        }

        /// <summary>The visible nodes from top to bottom, rebuilt after the tree changed.</summary>
        internal List<TreeListNode> Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new List<TreeListNode>();
                    if (root != null) AddRows(root.Nodes);
                    UpdateScroll();
                }
                return rows;
            }
        }

        void AddRows(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                var e = new CalcNodeHeightEventArgs(node, Font.Height + 4);
                if (CalcNodeHeight != null) CalcNodeHeight(this, e);
                node.Place(rows, rows.Count, e.NodeHeight);
                rows.Add(node);
                if (node.Expanded) AddRows(node.Nodes);
            }
        }

        internal void Changed()
        {
            rows = null;
            Invalidate();
        }

        int DataHeight { get { return ClientSize.Height - HeaderHeight - (hOn ? hScroll.Height : 0); } }
        int DataWidth { get { return ClientSize.Width - (vOn ? vScroll.Width : 0); } }
        int X0 { get { return hOn ? -hScroll.Value : 0; } }

        internal void UpdateScroll()
        {
            List<TreeListNode> all = Rows;
            int total = VisibleColumns().Sum(c => c.Width);
            hOn = total > ClientSize.Width - vScroll.Width;
            int maxTop = all.Count, used = 0;
            while (maxTop > 0 && used + all[maxTop - 1].Height <= DataHeight) used += all[--maxTop].Height;
            vOn = maxTop > 0;
            topIndex = Math.Max(0, Math.Min(topIndex, maxTop));
            vScroll.Visible = vOn;
            hScroll.Visible = hOn;
            vScroll.Maximum = Math.Max(0, all.Count - 1);
            vScroll.LargeChange = Math.Max(1, all.Count - maxTop);
            vScroll.Value = topIndex;
            hScroll.Maximum = total;
            hScroll.LargeChange = Math.Max(1, DataWidth);
            hScroll.Value = Math.Max(0, Math.Min(hScroll.Value, total - DataWidth));
        }

        void ScrollTo(TreeListNode node)
        {
            int index = node == null ? -1 : node.RowIndex;
            if (index < 0) return;
            int top = index + 1, used = 0;
            while (top > 0 && used + rows[top - 1].Height <= DataHeight) used += rows[--top].Height;
            if (index < topIndex || top > topIndex) TopVisibleNodeIndex = Math.Min(index, Math.Max(top, topIndex));
        }

        object DisplayValue(TreeListNode node, TreeListColumn column)
        {
            var e = new GetNodeDisplayValueEventArgs(column, node) { Value = node.GetValue(column) };
            if (GetNodeDisplayValue != null) GetNodeDisplayValue(this, e);
            return e.Value;
        }

        int SelectImage(TreeListNode node)
        {
            var e = new GetSelectImageEventArgs(node);
            if (GetSelectImage != null) GetSelectImage(this, e);
            return e.NodeImageIndex;
        }

        int StateImage(TreeListNode node)
        {
            var e = new GetStateImageEventArgs(node);
            if (GetStateImage != null) GetStateImage(this, e);
            return e.NodeImageIndex;
        }

        int Indentation(TreeListNode node)
        {
            return (node.Level + 1) * Indent + (SelectImageList != null ? 18 : 0) + (StateImageList != null ? 18 : 0);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScroll();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            List<TreeListColumn> columns = VisibleColumns();
            int x = X0;
            foreach (TreeListColumn column in columns)
            {
                var header = new Rectangle(x, 0, column.Width, HeaderHeight);
                g.FillRectangle(SystemBrushes.Control, header);
                g.DrawRectangle(SystemPens.ControlDark, header.X, header.Y, header.Width - 1, header.Height - 1);
                TextRenderer.DrawText(g, column.Caption, Font, header, SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                x += column.Width;
            }
            for (int i = topIndex, y = HeaderHeight; i < Rows.Count && y < ClientSize.Height; y += rows[i++].Height)
                PaintRow(g, rows[i], columns, y);
        }

        void PaintRow(Graphics g, TreeListNode node, List<TreeListColumn> columns, int y)
        {
            int x = X0;
            foreach (TreeListColumn column in columns)
            {
                var cell = new Rectangle(x, y, column.Width, node.Height);
                x += column.Width;
                g.SetClip(cell);
                if (column == columns[0]) cell = PaintIndent(g, node, cell);
                var style = new GetCustomNodeCellStyleEventArgs(node, new AppearanceObject { BackColor = BackColor, ForeColor = ForeColor });
                if (NodeCellStyle != null) NodeCellStyle(this, style);
                Color back = style.Appearance.BackColor, fore = style.Appearance.ForeColor;
                if (node == focused && OptionsSelection.EnableAppearanceFocusedRow)
                {
                    AppearanceObject look = column == focusedColumn ? Appearance.FocusedCell : Appearance.FocusedRow;
                    back = look.BackColor.IsEmpty ? SystemColors.Highlight : look.BackColor;
                    fore = look.ForeColor.IsEmpty ? SystemColors.HighlightText : look.ForeColor;
                }
                var draw = new CustomDrawNodeCellEventArgs(node, g, cell);
                if (CustomDrawNodeCell != null) CustomDrawNodeCell(this, draw);
                if (!draw.Handled)
                {
                    using (var brush = new SolidBrush(back)) g.FillRectangle(brush, cell);
                    TextRenderer.DrawText(g, Convert.ToString(DisplayValue(node, column)), Font, cell, fore,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                }
                g.ResetClip();
            }
        }

        /// <summary>Paints the expand box and images left of a first-column cell; returns what is left of the cell.</summary>
        Rectangle PaintIndent(Graphics g, TreeListNode node, Rectangle cell)
        {
            int x = cell.X + node.Level * Indent, middle = cell.Y + cell.Height / 2;
            if (node.HasChildren)
            {
                g.DrawRectangle(SystemPens.ControlDarkDark, x + 4, middle - 4, 8, 8);
                g.DrawLine(SystemPens.ControlText, x + 6, middle, x + 10, middle);
                if (!node.Expanded) g.DrawLine(SystemPens.ControlText, x + 8, middle - 2, x + 8, middle + 2);
            }
            x += Indent;
            if (SelectImageList != null) x = PaintImage(g, SelectImageList, SelectImage(node), x, middle);
            if (StateImageList != null) x = PaintImage(g, StateImageList, StateImage(node), x, middle);
            return Rectangle.FromLTRB(x, cell.Y, cell.Right, cell.Bottom);
        }

        static int PaintImage(Graphics g, ImageCollection images, int index, int x, int middle)
        {
            if (index >= 0 && index < images.Images.Count) g.DrawImage(images.Images[index], x + 1, middle - 8, 16, 16);
            return x + 18;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Rows.Count == 0) return;
            int index = focused == null ? -1 : focused.RowIndex, page = Math.Max(1, DataHeight / (Font.Height + 4));
            switch (e.KeyCode)
            {
                case Keys.Up: index--; break;
                case Keys.Down: index++; break;
                case Keys.PageUp: index -= page; break;
                case Keys.PageDown: index += page; break;
                case Keys.Home: index = 0; break;
                case Keys.End: index = rows.Count - 1; break;
                default: return;
            }
            FocusedNode = rows[Math.Max(0, Math.Min(rows.Count - 1, index))];
            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.Node != null)
            {
                int x = X0 + hit.Node.Level * Indent;
                if (hit.Column == GetColumnByVisibleIndex(0) && e.X >= x && e.X < x + Indent && hit.Node.HasChildren)
                    hit.Node.Expanded = !hit.Node.Expanded;
                else
                {
                    FocusedNode = hit.Node;
                    if (hit.Column != null) FocusedColumn = hit.Column;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (hit.Node != null && hit.Node.HasChildren) hit.Node.Expanded = !hit.Node.Expanded;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ShowTreeListMenu != null) ShowTreeListMenu(this, new TreeListMenuEventArgs(e.Location));
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            TopVisibleNodeIndex = topIndex - e.Delta / 40;
            base.OnMouseWheel(e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; }
        public bool AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; }
    }

    /// <summary>A column: hidden until made Visible; visible columns show in VisibleIndex order.</summary>
    public class TreeListColumn
    {
        internal TreeList Tree;
        internal int Order;
        bool visible;
        int width = 75;

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public int AbsoluteIndex { get { return Tree == null ? -1 : Tree.Columns.IndexOf(this); } }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public int VisibleIndex
        {
            get { return Tree == null || !visible ? -1 : Tree.VisibleColumns().IndexOf(this); }
            set { Order = value; Visible = value >= 0; }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(value, MinWidth); Changed(); }
        }

        void Changed()
        {
            if (Tree == null) return;
            Tree.UpdateScroll();
            Tree.Invalidate();
        }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList tree;

        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns) Add(column);
        }

        protected override void InsertItem(int index, TreeListColumn column)
        {
            column.Tree = tree;
            base.InsertItem(index, column);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : List<TreeListNode>
    {
        public TreeListNode FirstNode { get { return Count > 0 ? this[0] : null; } }
        public TreeListNode LastNode { get { return Count > 0 ? this[Count - 1] : null; } }
    }

    /// <summary>A node over one data object; its children are read from the data when first needed.</summary>
    public class TreeListNode
    {
        readonly TreeList tree;
        readonly TreeListNode parent;
        TreeListNodes children;
        List<TreeListNode> rows;
        int index, row;
        bool expanded;

        internal TreeListNode(TreeList tree, TreeListNode parent, object data)
        {
            this.tree = tree;
            this.parent = parent;
            Data = data;
            Level = parent == null ? -1 : parent.Level + 1;
        }

        internal object Data { get; }
        internal int Level { get; }
        internal int Height { get; private set; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                tree.Changed();
            }
        }

        public bool HasChildren
        {
            get
            {
                if (children != null) return children.Count > 0;
                IList data = ChildData();
                return data != null && data.Count > 0;
            }
        }

        public TreeListNodes Nodes
        {
            get
            {
                if (children == null) Refresh();
                return children;
            }
        }

        /// <summary>The parent node; null for a top-level node (whose parent holds the data source).</summary>
        public TreeListNode ParentNode { get { return parent != null && parent.parent != null ? parent : null; } }
        public TreeListNode NextNode { get { return parent != null && index + 1 < parent.children.Count ? parent.children[index + 1] : null; } }
        public TreeListNode PrevNode { get { return parent != null && index > 0 ? parent.children[index - 1] : null; } }
        public TreeListNode FirstNode { get { return Nodes.FirstNode; } }

        public TreeListNode PrevVisibleNode
        {
            get
            {
                int i = RowIndex;
                return i > 0 ? tree.Rows[i - 1] : null;
            }
        }

        internal int RowIndex { get { return tree.Rows == rows ? row : -1; } }

        /// <summary>The cell value for a column, given as the column or its absolute index.</summary>
        public object GetValue(object column)
        {
            var info = new VirtualTreeGetCellValueInfo(column as TreeListColumn ?? tree.Columns[(int)column]);
            var source = Data as TreeList.IVirtualTreeListData;
            if (source != null) source.VirtualTreeGetCellValue(info);
            return info.CellData;
        }

        internal void Place(List<TreeListNode> rows, int row, int height)
        {
            this.rows = rows;
            this.row = row;
            Height = height;
        }

        IList ChildData()
        {
            var source = Data as TreeList.IVirtualTreeListData;
            if (source == null) return null;
            var info = new VirtualTreeGetChildNodesInfo();
            source.VirtualTreeGetChildNodes(info);
            return info.Children;
        }

        /// <summary>Reads the children again, keeping each node whose data is unchanged at its place.</summary>
        internal void Refresh()
        {
            IList data = ChildData();
            TreeListNodes old = children;
            children = new TreeListNodes();
            for (int i = 0; data != null && i < data.Count; i++)
            {
                TreeListNode node = old != null && i < old.Count && old[i].Data == data[i] ? old[i] : new TreeListNode(tree, this, data[i]);
                node.index = i;
                children.Add(node);
                if (node.children != null) node.Refresh();
            }
        }

        /// <summary>Whether the node is still in the tree after a refresh.</summary>
        internal bool Attached()
        {
            TreeListNode node = this;
            for (; node.parent != null; node = node.parent)
            {
                TreeListNodes siblings = node.parent.children;
                if (siblings == null || node.index >= siblings.Count || siblings[node.index] != node) return false;
            }
            return node == tree.Root;
        }
    }
}
