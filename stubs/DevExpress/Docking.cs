// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public enum DockVisibility { Visible, Hidden, AutoHide }

    /// <summary>Values match DockStyle's, so a panel docks on the form as its DockStyle says.</summary>
    public enum DockingStyle { Left = 3, Right = 4, Fill = 5 }

    public class DockingOptions
    {
        public bool ShowCaptionImage { get; set; }
    }

    /// <summary>
    /// Keeps the root panels docked on the form and saves or restores their layout: for each
    /// panel (found by ID) its visibility, size and original size.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container) { container.Add(this); }

        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public Control Form { get; set; }
        public ImageCollection Images { get; set; }
        public List<DockPanel> RootPanels { get; } = new List<DockPanel>();
        public List<string> TopZIndexControls { get; } = new List<string>();

        public void ForceInitialize()
        {
            foreach (DockPanel panel in Panels()) panel.Manager = this;
        }

        List<DockPanel> Panels()
        {
            var panels = new List<DockPanel>();
            foreach (DockPanel root in RootPanels) root.Collect(panels);
            return panels;
        }

        public void SaveLayoutToStream(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            List<DockPanel> panels = Panels();
            writer.Write(panels.Count);
            foreach (DockPanel panel in panels)
            {
                writer.Write(panel.ID.ToByteArray());
                writer.Write((int)panel.Visibility);
                writer.Write(panel.Width);
                writer.Write(panel.Height);
                writer.Write(panel.OriginalSize.Width);
                writer.Write(panel.OriginalSize.Height);
            }
            writer.Flush();
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            var reader = new BinaryReader(stream);
            List<DockPanel> panels = Panels();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                var id = new Guid(reader.ReadBytes(16));
                var visibility = (DockVisibility)reader.ReadInt32();
                var size = new Size(reader.ReadInt32(), reader.ReadInt32());
                var originalSize = new Size(reader.ReadInt32(), reader.ReadInt32());
                DockPanel panel = panels.Find(p => p.ID == id);
                if (panel == null) continue;
                panel.OriginalSize = originalSize;
                panel.Size = size;
                panel.Visibility = visibility;
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { ForceInitialize(); }
    }

    /// <summary>
    /// A panel docked on the form. One that holds other dock panels stacks them top to bottom by
    /// their original heights; one that holds a ControlContainer shows a caption above it.
    /// </summary>
    public class DockPanel : Panel
    {
        const int CaptionHeight = 20;
        DockingStyle dock;
        DockVisibility visibility;

        internal DockManager Manager;

        public new DockingStyle Dock
        {
            get { return dock; }
            set { dock = value; ApplyDock(); }
        }

        public string Hint { get; set; }
        public Guid ID { get; set; }
        public int ImageIndex { get; set; } = -1;
        public Size OriginalSize { get; set; }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                Visible = value != DockVisibility.Hidden;
                if (Parent != null) Parent.PerformLayout();
            }
        }

        internal void Collect(List<DockPanel> panels)
        {
            panels.Add(this);
            foreach (Control c in Controls)
                if (c is DockPanel) ((DockPanel)c).Collect(panels);
        }

        void ApplyDock()
        {
            base.Dock = Parent is DockPanel ? DockStyle.None : (DockStyle)dock;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            ApplyDock();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer)
            {
                e.Control.Dock = DockStyle.Fill;
                Padding = new Padding(0, CaptionHeight, 0, 0);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            var shown = new List<DockPanel>();
            int total = 0;
            foreach (Control c in Controls)
            {
                var panel = c as DockPanel;
                if (panel != null && panel.visibility != DockVisibility.Hidden)
                {
                    shown.Add(panel);
                    total += Math.Max(1, panel.OriginalSize.Height);
                }
            }
            int top = 0;
            for (int i = 0; i < shown.Count; i++)
            {
                int height = i == shown.Count - 1 ? ClientSize.Height - top
                    : ClientSize.Height * Math.Max(1, shown[i].OriginalSize.Height) / total;
                shown[i].SetBounds(0, top, ClientSize.Width, height);
                top += height;
            }
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Padding.Top != CaptionHeight) return;
            var caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, caption);
            DockManager manager = Manager;
            if (manager != null && manager.DockingOptions.ShowCaptionImage && manager.Images != null
                && ImageIndex >= 0 && ImageIndex < manager.Images.Images.Count)
            {
                e.Graphics.DrawImage(manager.Images.Images[ImageIndex], 2, 2, 16, 16);
                caption.X += 20;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, caption, SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    /// <summary>The client area of a dock panel.</summary>
    public class ControlContainer : Panel { }
}
