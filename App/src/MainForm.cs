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
		private ColumnHeader pageListColumn;
		private DockPanel rightDockPanel;
		private DockPanel tabsDockPanel;
		private ControlContainer tabsContainer;
		private DockPanel leftDockPanel;
		private DockPanel propertiesDockPanel;
		private ControlContainer propertiesContainer;
		private XtraTabControl mainTabControl;
		private XtraTabPage mainTabPage;
		private ListView mainTabListView;
		private ColumnHeader mainTabFirstColumn;
		private ColumnHeader mainTabSecondColumn;
		private XtraTabPage secondaryTabPage;
		private ListView detailsList;
		private ColumnHeader detailsFirstColumn;
		private ColumnHeader detailsSecondColumn;
		private XtraTabControl documentTabs;
		private BarSubItem fileMenuItem;
		private BarButtonItem openLogFilesItem;
		private BarStaticItem countItem;
		private BarButtonItem openItem;
		private BarSubItem editMenuItem;
		private BarButtonItem newDocumentItem;
		private BarButtonItem openDocumentItem;
		private BarButtonItem saveItem;
		private BarButtonItem saveAsItem;
		private BarButtonItem refreshItem;
		private PopupMenu contextMenu;
		private BarStaticItem extraStatusItem;
		private BarButtonItem closeItem;
		private BarButtonItem renamePageItem;
		private BarButtonItem copyPageItem;
		private BarButtonItem removeItem;
		private BarButtonItem closeOtherPagesItem;
		private BarButtonItem pageFilterItem;
		private BarButtonItem pageHighlightItem;
		private BarButtonItem editSettingsItem;
		private BarButtonItem closeAllTabsItem;
		private BarButtonItem choosePageItem;
		private BarButtonItem advanceItem;
		internal PopupMenu pageContextMenu;
		internal BarManager barManager;
		private BarButtonItem retreatItem;
		private BarButtonItem editOptionsItem;
		private BarSubItem pageMenuItem;
		internal BarButtonItem liveRefreshItem;
		internal BarButtonItem autoPreviewItem;
		private BarButtonItem runCommandItem;
		private BarSubItem navigateMenuItem;
		private BarButtonItem restoreLayoutItem;
		private BarButtonItem readmeItem;
		private BarButtonItem purchaseItem;
		private BarStaticItem statusItem;
		private BarButtonItem evaluationInfoItem;
		private BarSubItem settingsMenuItem;
		private BarCheckItem startupOptionItem;
		private BarCheckItem showHiddenItemsItem;
		private BarCheckItem toggleLeftPanelItem;
		private BarCheckItem toggleRightPanelItem;
		internal DockManager DockManager;
		private DevExpress.Utils.ImageCollection imageCollection;
		internal DevExpress.Utils.ImageCollection sharedImages;
		private BarSubItem viewMenuItem;
		private BarButtonItem supportPageItem;
		private BarButtonItem feedbackPageItem;
		private BarButtonItem aboutItem;
		private BarButtonItem machineColumnItem;
		private BarButtonItem companyColumnItem;
		private BarButtonItem userColumnItem;
		private BarButtonItem threadIdColumnItem;
		private BarSubItem helpMenuItem;
		private BarButtonItem processColumnItem;
		private ListView propertiesList;
		private ColumnHeader propertyNameColumn;
		private ColumnHeader propertyValueColumn;
		private BarButtonItem groupColumnItem;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar mainMenuBar;
		private DevExpress.XtraBars.Bar statusBar;
		private BarButtonItem sourceFileColumnItem;
		private BarButtonItem extraButtonItem1;
		internal PopupMenu copyContextMenu;
		private BarButtonItem extraButtonItem2;
		private BarButtonItem productColumnItem;
		private BarSubItem addCriteriaMenuItem;
		private BarButtonItem assemblyColumnItem;
		internal BarButtonItem copySelectedTextItem;
		private BarButtonItem bestFitColumnsItem;
		private BarButtonItem addSessionCriteriaItem;
		private BarButtonItem addAppNameCriteriaItem;
		internal PopupMenu listContextMenu;
		private BarCheckItem toggleBottomPanelItem;
		private BarButtonItem addHostNameCriteriaItem;
		private BarButtonItem addThreadCriteriaItem;
		private BarSubItem extraSubItem;
		private BarListItem firstListItem;
		private BarListItem secondListItem;
		private BarEditItem criteriaEditItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox criteriaComboBox;
		private BarCheckItem toggleTopPanelItem;
		private BarButtonItem addProcessCriteriaItem;
		internal BarButtonItem addLevelCriteriaItem;
		private BarButtonItem extraButtonItem3;
		internal DevExpress.Utils.ImageCollection toolImages;
		private BarButtonItem copyTextItem;
		private System.Windows.Forms.ImageList imageList;
		internal LogEntryCallback entryHandler;
		internal MainForm.ErrorReportHandler errorReportHandler;
		private bool refreshPending;
		private LocalConnection localConnection;
		private SessionWorker primaryConnection;
		private List<HostConnection> hostConnections;
		internal LayoutPersister dataStore;
		internal SettingsFile project;
		internal TraceCollector logger;
		private IViewHost activeView;
		internal LogTreeView activeTab;
		internal TreeNodeData focusedEntry;
		internal bool isDirty;
		internal bool suppressDirtyMarking;
		internal LogFilter findFilter;
		internal string ClipboardText;
		internal TreeNodeData clickedEntry;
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
		private Dictionary<LogicNP.CryptoLogger.LogEntryType, IViewHost> viewsByEntryType = new Dictionary<LogicNP.CryptoLogger.LogEntryType, IViewHost>();
		public MainForm()
		{
			// Built first and given this form, before any designer component exists. Code inside
			// the LayoutPersister constructor cannot rely on controls, bars or dock panels yet.
			dataStore = new LayoutPersister(this);
			// Holds the delegate in a field so one instance stays reachable for the form's
			// lifetime. Code that registers and later unregisters this callback should use this
			// same instance.
			entryHandler = new LogEntryCallback(AddLogEntry);
			// Error reports are routed through this delegate to ShowError. Like entryHandler, it
			// is created once per form and kept in a field.
			errorReportHandler = new MainForm.ErrorReportHandler(this.ShowError);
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
