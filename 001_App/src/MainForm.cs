namespace App
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using LogicNP.CryptoLogger;
    using LogicNP.CryptoLicensing;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraTab;
    using DevExpress.XtraTabbedMdi;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraVerticalGrid;
    using System.Web;

    public partial class MainForm : XtraForm
    {
		private IContainer components;
		private Timer refreshTimer;
		private DockPanel pageListDockPanel;
		private ControlContainer pageListContainer;
		private DockPanel detailsDockPanel;
		private ControlContainer detailsContainer;
		private Panel listPanel;
		private ListView pageListView;
		private ColumnHeader pageNameColumn;
		private DockPanel dockPanel1;
		private DockPanel dockPanel2;
		private ControlContainer dockPanel2Container;
		private DockPanel dockPanel3;
		private DockPanel dockPanel4;
		private ControlContainer dockPanel4Container;
		private XtraTabControl mainTabControl;
		private XtraTabPage mainTabPage;
		private ListView mainTabListView;
		private ColumnHeader mainNameColumn;
		private ColumnHeader mainValueColumn;
		private XtraTabPage secondaryTabPage;
		private ListView detailsList;
		private ColumnHeader detailsNameColumn;
		private ColumnHeader detailsValueColumn;
		private XtraTabControl documentTabs;
		private BarSubItem fileMenuItem;
		private BarButtonItem newItem;
		private BarStaticItem countItem;
		private BarButtonItem openItem;
		private BarSubItem editMenuItem;
		private BarButtonItem copyItem;
		private BarButtonItem pasteItem;
		private BarButtonItem deleteItem;
		private BarButtonItem renameItem;
		private BarButtonItem refreshItem;
		private PopupMenu contextMenu;
		private BarStaticItem barStaticItem1;
		private BarButtonItem barButtonItem1;
		private BarButtonItem barButtonItem2;
		private BarButtonItem barButtonItem3;
		private BarButtonItem barButtonItem4;
		private BarButtonItem barButtonItem5;
		private BarButtonItem barButtonItem6;
		private BarButtonItem barButtonItem7;
		private BarButtonItem barButtonItem8;
		private BarButtonItem barButtonItem9;
		private BarButtonItem barButtonItem10;
		private BarButtonItem barButtonItem11;
		internal PopupMenu pageContextMenu;
		internal BarManager barManager;
		private BarButtonItem barButtonItem12;
		private BarButtonItem barButtonItem13;
		private BarSubItem barSubItem1;
		private BarButtonItem barButtonItem14;
		private BarButtonItem barButtonItem15;
		private BarButtonItem barButtonItem16;
		private BarSubItem barSubItem2;
		private BarButtonItem barButtonItem17;
		private BarButtonItem barButtonItem18;
		private BarButtonItem barButtonItem19;
		private BarStaticItem statusItem;
		private BarButtonItem barButtonItem20;
		private BarSubItem barSubItem3;
		private BarCheckItem barCheckItem1;
		private BarCheckItem barCheckItem2;
		private BarCheckItem barCheckItem3;
		private BarCheckItem barCheckItem4;
		internal DockManager DockManager;
		private DevExpress.Utils.ImageCollection imageCollection;
		internal DevExpress.Utils.ImageCollection sharedImages;
		private BarSubItem barSubItem4;
		private BarButtonItem barButtonItem21;
		private BarButtonItem barButtonItem22;
		private BarButtonItem barButtonItem23;
		private BarButtonItem barButtonItem24;
		private BarButtonItem barButtonItem25;
		private BarButtonItem barButtonItem26;
		private BarButtonItem barButtonItem27;
		private BarSubItem barSubItem5;
		private BarButtonItem barButtonItem28;
		private ListView propertiesList;
		private ColumnHeader propertyNameColumn;
		private ColumnHeader propertyValueColumn;
		private BarButtonItem barButtonItem29;
		private BarDockControl barDockControl1;
		private BarDockControl barDockControl2;
		private BarDockControl barDockControl3;
		private BarDockControl barDockControl4;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private BarButtonItem barButtonItem30;
		private BarButtonItem barButtonItem31;
		internal PopupMenu popupMenu1;
		private BarButtonItem barButtonItem32;
		private BarButtonItem barButtonItem33;
		private BarSubItem barSubItem6;
		private BarButtonItem barButtonItem34;
		private BarButtonItem barButtonItem35;
		private BarButtonItem barButtonItem36;
		private BarButtonItem barButtonItem37;
		private BarButtonItem barButtonItem38;
		internal PopupMenu popupMenu2;
		private BarCheckItem barCheckItem5;
		private BarButtonItem barButtonItem39;
		private BarButtonItem barButtonItem40;
		private BarSubItem barSubItem7;
		private BarListItem barListItem1;
		private BarListItem barListItem2;
		private BarEditItem barEditItem1;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox criteriaComboBox;
		private BarCheckItem barCheckItem6;
		private BarButtonItem barButtonItem41;
		internal BarButtonItem barButtonItem42;
		private BarButtonItem barButtonItem43;
		internal DevExpress.Utils.ImageCollection toolImages;
		private BarButtonItem barButtonItem44;
		private System.Windows.Forms.ImageList imageList;
		internal LogEntryCallback stateHandler;
		internal MainForm.ErrorReportHandler pageCache;
		private bool isLoading;
		private LocalConnection localConnection;
		private SessionWorker eventBus;
		private List<HostConnection> hostConnections;
		internal LayoutPersister dataStore;
		internal SettingsFile dockingState;
		internal TraceCollector logger;
		private IViewHost activeView;
		internal LogTreeView activeTab;
		internal TreeNodeData activePage;
		internal bool isBusy;
		internal bool isDirty;
		internal LogFilter settings;
		internal string ClipboardText;
		internal TreeNodeData currentPage;
		/// <summary>
		/// Created at construction and kept for the form's lifetime. Nothing in this method
		/// disposes it.
		/// </summary>
		private System.IO.MemoryStream layoutStream = new System.IO.MemoryStream();
		private System.Collections.Generic.List<WorkerBase> connections = new System.Collections.Generic.List<WorkerBase>();
		internal System.Collections.Generic.List<LogTreeView> loadedPages = new System.Collections.Generic.List<LogTreeView>();
		/// <summary>
		/// Keyed by log entry type, so each type maps to at most one view. Adding a second view for
		/// the same type throws.
		/// </summary>
		private Dictionary<LogicNP.CryptoLogger.LogEntryType, IViewHost> levelHandlers = new Dictionary<LogicNP.CryptoLogger.LogEntryType, IViewHost>();
		public MainForm()
		{
			// Built first and given this form, before any designer component exists. Code inside
			// the LayoutPersister constructor cannot rely on controls, bars or dock panels yet.
			dataStore = new LayoutPersister(this);
			// Holds the delegate in a field so one instance stays reachable for the form's
			// lifetime. Code that registers and later unregisters this callback should use this
			// same instance.
			stateHandler = new LogEntryCallback(AddLogEntry);
			// Error reports are routed through this delegate to ShowError. Like stateHandler, it
			// is created once per form and kept in a field.
			pageCache = new MainForm.ErrorReportHandler(this.ShowError);
            // Creates the menus, toolbars, dock panels, tab pages and lists. Every designer field
            // above stays null until this call returns.
            InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// components is null when the designer added nothing that needs it. The check is also
			// needed when Dispose runs after InitializeComponent failed partway. On the finalizer
			// path (disposing false), managed components are left alone.
			if (disposing && (components != null))
			{
				// Disposes everything the designer registered in the container, such as
				// refreshTimer and the image collections. Objects created outside
				// InitializeComponent are not released here.
				components.Dispose();
			}
			// Called last so the base form tears down its window handle and child controls after
			// the container's components are gone.
			base.Dispose(disposing);
		}
    }
}
