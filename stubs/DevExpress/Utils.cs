// Stand-in for the DevExpress WinForms controls the viewer calls: only the members it uses, built on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { False, True }

    /// <summary>Colours a caller sets on a cell or row; the UseXxx options are stored only.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
    }

    /// <summary>
    /// The serialized form of an ImageCollection's images, as a .resx holds it: each image as PNG
    /// bytes. An empty streamer (no images) is what the placeholder resources hold.
    /// </summary>
    [Serializable]
    public sealed class ImageCollectionStreamer
    {
        internal byte[][] Images;
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { container.Add(this); }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        public ImageCollectionStreamer ImageStream
        {
            get
            {
                var s = new ImageCollectionStreamer { Images = new byte[Images.Count][] };
                for (int i = 0; i < Images.Count; i++)
                {
                    var m = new MemoryStream();
                    Images[i].Save(m, System.Drawing.Imaging.ImageFormat.Png);
                    s.Images[i] = m.ToArray();
                }
                return s;
            }
            set
            {
                Images.Clear();
                if (value != null && value.Images != null)
                    foreach (byte[] b in value.Images) Images.Add(Image.FromStream(new MemoryStream(b)));
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The images of an ImageCollection; naming an index past the end pads it with blank images.</summary>
    public class ImageCollectionImages : List<Image>
    {
        readonly Dictionary<int, string> keys = new Dictionary<int, string>();

        public void SetKeyName(int index, string name)
        {
            while (Count <= index) Add(new Bitmap(16, 16));
            keys[index] = name;
        }
    }
}

// Namespaces the viewer names only in using lines.
namespace DevExpress.Data { internal class Placeholder { } }
namespace DevExpress.Utils.Drawing { internal class Placeholder { } }
namespace DevExpress.XtraTreeList.Nodes.Operations { internal class Placeholder { } }
namespace DevExpress.XtraVerticalGrid { internal class Placeholder { } }
namespace DevExpress.XtraVerticalGrid.Rows { internal class Placeholder { } }
namespace DevExpress.XtraTabbedMdi { internal class Placeholder { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal class Placeholder { } }
