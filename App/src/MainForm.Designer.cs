using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace App
{
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.DockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.rightDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.detailsDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.detailsContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.listPanel = new System.Windows.Forms.Panel();
            this.tabsDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.tabsContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.mainTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.mainTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.mainTabListView = new System.Windows.Forms.ListView();
            this.mainTabFirstColumn = new System.Windows.Forms.ColumnHeader();
            this.mainTabSecondColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.secondaryTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.detailsList = new System.Windows.Forms.ListView();
            this.detailsFirstColumn = new System.Windows.Forms.ColumnHeader();
            this.detailsSecondColumn = new System.Windows.Forms.ColumnHeader();
            this.leftDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.pageListDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.pageListContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.pageListView = new System.Windows.Forms.ListView();
            this.pageListColumn = new System.Windows.Forms.ColumnHeader();
            this.propertiesDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.propertiesContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            this.propertiesList = new System.Windows.Forms.ListView();
            this.propertyNameColumn = new System.Windows.Forms.ColumnHeader();
            this.propertyValueColumn = new System.Windows.Forms.ColumnHeader();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.documentTabs = new DevExpress.XtraTab.XtraTabControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.mainMenuBar = new DevExpress.XtraBars.Bar();
            this.fileMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.newDocumentItem = new DevExpress.XtraBars.BarButtonItem();
            this.openDocumentItem = new DevExpress.XtraBars.BarButtonItem();
            this.saveItem = new DevExpress.XtraBars.BarButtonItem();
            this.saveAsItem = new DevExpress.XtraBars.BarButtonItem();
            this.openLogFilesItem = new DevExpress.XtraBars.BarButtonItem();
            this.closeItem = new DevExpress.XtraBars.BarButtonItem();
            this.pageMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.refreshItem = new DevExpress.XtraBars.BarButtonItem();
            this.renamePageItem = new DevExpress.XtraBars.BarButtonItem();
            this.copyPageItem = new DevExpress.XtraBars.BarButtonItem();
            this.removeItem = new DevExpress.XtraBars.BarButtonItem();
            this.closeOtherPagesItem = new DevExpress.XtraBars.BarButtonItem();
            this.pageFilterItem = new DevExpress.XtraBars.BarButtonItem();
            this.pageHighlightItem = new DevExpress.XtraBars.BarButtonItem();
            this.editSettingsItem = new DevExpress.XtraBars.BarButtonItem();
            this.startupOptionItem = new DevExpress.XtraBars.BarCheckItem();
            this.closeAllTabsItem = new DevExpress.XtraBars.BarButtonItem();
            this.showHiddenItemsItem = new DevExpress.XtraBars.BarCheckItem();
            this.navigateMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.choosePageItem = new DevExpress.XtraBars.BarButtonItem();
            this.advanceItem = new DevExpress.XtraBars.BarButtonItem();
            this.retreatItem = new DevExpress.XtraBars.BarButtonItem();
            this.settingsMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.editOptionsItem = new DevExpress.XtraBars.BarButtonItem();
            this.liveRefreshItem = new DevExpress.XtraBars.BarButtonItem();
            this.autoPreviewItem = new DevExpress.XtraBars.BarButtonItem();
            this.runCommandItem = new DevExpress.XtraBars.BarButtonItem();
            this.viewMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.toggleLeftPanelItem = new DevExpress.XtraBars.BarCheckItem();
            this.toggleRightPanelItem = new DevExpress.XtraBars.BarCheckItem();
            this.toggleBottomPanelItem = new DevExpress.XtraBars.BarCheckItem();
            this.toggleTopPanelItem = new DevExpress.XtraBars.BarCheckItem();
            this.restoreLayoutItem = new DevExpress.XtraBars.BarButtonItem();
            this.helpMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.readmeItem = new DevExpress.XtraBars.BarButtonItem();
            this.purchaseItem = new DevExpress.XtraBars.BarButtonItem();
            this.evaluationInfoItem = new DevExpress.XtraBars.BarButtonItem();
            this.supportPageItem = new DevExpress.XtraBars.BarButtonItem();
            this.feedbackPageItem = new DevExpress.XtraBars.BarButtonItem();
            this.aboutItem = new DevExpress.XtraBars.BarButtonItem();
            this.statusBar = new DevExpress.XtraBars.Bar();
            this.statusItem = new DevExpress.XtraBars.BarStaticItem();
            this.countItem = new DevExpress.XtraBars.BarStaticItem();
            this.editMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.openItem = new DevExpress.XtraBars.BarButtonItem();
            this.extraStatusItem = new DevExpress.XtraBars.BarStaticItem();
            this.machineColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.companyColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.userColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.threadIdColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.processColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.groupColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.sourceFileColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.extraButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.extraButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.productColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.assemblyColumnItem = new DevExpress.XtraBars.BarButtonItem();
            this.copySelectedTextItem = new DevExpress.XtraBars.BarButtonItem();
            this.bestFitColumnsItem = new DevExpress.XtraBars.BarButtonItem();
            this.addCriteriaMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.addSessionCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.addAppNameCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.addHostNameCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.addThreadCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.addProcessCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.addLevelCriteriaItem = new DevExpress.XtraBars.BarButtonItem();
            this.extraButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.extraSubItem = new DevExpress.XtraBars.BarSubItem();
            this.firstListItem = new DevExpress.XtraBars.BarListItem();
            this.secondListItem = new DevExpress.XtraBars.BarListItem();
            this.criteriaEditItem = new DevExpress.XtraBars.BarEditItem();
            this.criteriaComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.copyTextItem = new DevExpress.XtraBars.BarButtonItem();
            this.contextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pageContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.sharedImages = new DevExpress.Utils.ImageCollection(this.components);
            this.copyContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.listContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.toolImages = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            this.rightDockPanel.SuspendLayout();
            this.detailsDockPanel.SuspendLayout();
            this.detailsContainer.SuspendLayout();
            this.tabsDockPanel.SuspendLayout();
            this.tabsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabControl)).BeginInit();
            this.mainTabControl.SuspendLayout();
            this.mainTabPage.SuspendLayout();
            this.secondaryTabPage.SuspendLayout();
            this.leftDockPanel.SuspendLayout();
            this.pageListDockPanel.SuspendLayout();
            this.pageListContainer.SuspendLayout();
            this.propertiesDockPanel.SuspendLayout();
            this.propertiesContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.documentTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.criteriaComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharedImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.copyContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolImages)).BeginInit();
            this.SuspendLayout();
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 500;
            this.refreshTimer.Tick += new System.EventHandler(this.OnIdle);
            // 
            // DockManager
            // 
            this.DockManager.DockingOptions.ShowCaptionImage = true;
            this.DockManager.Form = this;
            this.DockManager.Images = this.imageCollection;
            this.DockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.rightDockPanel,
            this.leftDockPanel});
            this.DockManager.TopZIndexControls.AddRange(new string[] {
            StringTable.ReadString(5630),
            StringTable.ReadString(5699),
            StringTable.ReadString(5788),
            StringTable.ReadString(5849),
            StringTable.ReadString(5934)});
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ReadString(6015))));
            this.imageCollection.Images.SetKeyName(0, StringTable.ReadString(6072));
            this.imageCollection.Images.SetKeyName(1, StringTable.ReadString(6105));
            this.imageCollection.Images.SetKeyName(2, StringTable.ReadString(6138));
            this.imageCollection.Images.SetKeyName(3, StringTable.ReadString(6159));
            this.imageCollection.Images.SetKeyName(4, StringTable.ReadString(6184));
            this.imageCollection.Images.SetKeyName(5, StringTable.ReadString(6211));
            // 
            // rightDockPanel
            // 
            this.rightDockPanel.Controls.Add(this.detailsDockPanel);
            this.rightDockPanel.Controls.Add(this.tabsDockPanel);
            this.rightDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.rightDockPanel.ID = new System.Guid(StringTable.ReadString(6248));
            this.rightDockPanel.Location = new System.Drawing.Point(764, 26);
            this.rightDockPanel.Name = StringTable.ReadString(6321);
            this.rightDockPanel.OriginalSize = new System.Drawing.Size(282, 200);
            this.rightDockPanel.Size = new System.Drawing.Size(282, 404);
            this.rightDockPanel.Text = StringTable.ReadString(6321);
            // 
            // detailsDockPanel
            // 
            this.detailsDockPanel.Controls.Add(this.detailsContainer);
            this.detailsDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.detailsDockPanel.ID = new System.Guid(StringTable.ReadString(6352));
            this.detailsDockPanel.ImageIndex = 1;
            this.detailsDockPanel.Location = new System.Drawing.Point(0, 0);
            this.detailsDockPanel.Name = StringTable.ReadString(6425);
            this.detailsDockPanel.OriginalSize = new System.Drawing.Size(282, 201);
            this.detailsDockPanel.Size = new System.Drawing.Size(282, 197);
            this.detailsDockPanel.Text = StringTable.ReadString(6442);
            // 
            // detailsContainer
            // 
            this.detailsContainer.Controls.Add(this.listPanel);
            this.detailsContainer.Location = new System.Drawing.Point(3, 25);
            this.detailsContainer.Name = StringTable.ReadString(6475);
            this.detailsContainer.Size = new System.Drawing.Size(276, 169);
            this.detailsContainer.TabIndex = 0;
            // 
            // listPanel
            // 
            this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listPanel.Location = new System.Drawing.Point(0, 0);
            this.listPanel.Name = StringTable.ReadString(6516);
            this.listPanel.Size = new System.Drawing.Size(276, 169);
            this.listPanel.TabIndex = 5;
            // 
            // tabsDockPanel
            // 
            this.tabsDockPanel.Controls.Add(this.tabsContainer);
            this.tabsDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.tabsDockPanel.ID = new System.Guid(StringTable.ReadString(6541));
            this.tabsDockPanel.ImageIndex = 3;
            this.tabsDockPanel.Location = new System.Drawing.Point(0, 197);
            this.tabsDockPanel.Name = StringTable.ReadString(6614);
            this.tabsDockPanel.OriginalSize = new System.Drawing.Size(282, 210);
            this.tabsDockPanel.Size = new System.Drawing.Size(282, 207);
            this.tabsDockPanel.Text = StringTable.ReadString(6637);
            // 
            // tabsContainer
            // 
            this.tabsContainer.Controls.Add(this.mainTabControl);
            this.tabsContainer.Location = new System.Drawing.Point(3, 25);
            this.tabsContainer.Name = StringTable.ReadString(6670);
            this.tabsContainer.Size = new System.Drawing.Size(276, 179);
            this.tabsContainer.TabIndex = 0;
            // 
            // mainTabControl
            // 
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = StringTable.ReadString(6711);
            this.mainTabControl.SelectedTabPage = this.mainTabPage;
            this.mainTabControl.Size = new System.Drawing.Size(276, 179);
            this.mainTabControl.TabIndex = 0;
            this.mainTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.secondaryTabPage,
            this.mainTabPage});
            // 
            // mainTabPage
            // 
            this.mainTabPage.Controls.Add(this.mainTabListView);
            this.mainTabPage.Name = StringTable.ReadString(6742);
            this.mainTabPage.Size = new System.Drawing.Size(269, 147);
            this.mainTabPage.Text = StringTable.ReadString(6767);
            // 
            // mainTabListView
            // 
            this.mainTabListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mainTabFirstColumn,
            this.mainTabSecondColumn});
            this.mainTabListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabListView.FullRowSelect = true;
            this.mainTabListView.GridLines = true;
            this.mainTabListView.Location = new System.Drawing.Point(0, 0);
            this.mainTabListView.Name = StringTable.ReadString(6794);
            this.mainTabListView.Size = new System.Drawing.Size(269, 147);
            this.mainTabListView.SmallImageList = this.imageList;
            this.mainTabListView.TabIndex = 0;
            this.mainTabListView.UseCompatibleStateImageBehavior = false;
            this.mainTabListView.View = System.Windows.Forms.View.Details;
            this.mainTabListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseUpShowBothColumns);
            // 
            // mainTabFirstColumn
            // 
            this.mainTabFirstColumn.Text = StringTable.ReadString(6829);
            this.mainTabFirstColumn.Width = 122;
            // 
            // mainTabSecondColumn
            // 
            this.mainTabSecondColumn.Text = StringTable.ReadString(6838);
            this.mainTabSecondColumn.Width = 113;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.ReadString(6849))));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, StringTable.ReadString(6138));
            this.imageList.Images.SetKeyName(1, StringTable.ReadString(6159));
            // 
            // secondaryTabPage
            // 
            this.secondaryTabPage.Controls.Add(this.detailsList);
            this.secondaryTabPage.Name = StringTable.ReadString(6894);
            this.secondaryTabPage.Size = new System.Drawing.Size(269, 147);
            this.secondaryTabPage.Text = StringTable.ReadString(6919);
            // 
            // detailsList
            // 
            this.detailsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.detailsFirstColumn,
            this.detailsSecondColumn});
            this.detailsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsList.FullRowSelect = true;
            this.detailsList.GridLines = true;
            this.detailsList.Location = new System.Drawing.Point(0, 0);
            this.detailsList.Name = StringTable.ReadString(6948);
            this.detailsList.Size = new System.Drawing.Size(269, 147);
            this.detailsList.SmallImageList = this.imageList;
            this.detailsList.TabIndex = 1;
            this.detailsList.UseCompatibleStateImageBehavior = false;
            this.detailsList.View = System.Windows.Forms.View.Details;
            // 
            // detailsFirstColumn
            // 
            this.detailsFirstColumn.Text = StringTable.ReadString(6829);
            this.detailsFirstColumn.Width = 122;
            // 
            // detailsSecondColumn
            // 
            this.detailsSecondColumn.Text = StringTable.ReadString(6838);
            this.detailsSecondColumn.Width = 122;
            // 
            // leftDockPanel
            // 
            this.leftDockPanel.Controls.Add(this.pageListDockPanel);
            this.leftDockPanel.Controls.Add(this.propertiesDockPanel);
            this.leftDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.leftDockPanel.ID = new System.Guid(StringTable.ReadString(6985));
            this.leftDockPanel.Location = new System.Drawing.Point(0, 26);
            this.leftDockPanel.Name = StringTable.ReadString(7058);
            this.leftDockPanel.OriginalSize = new System.Drawing.Size(304, 200);
            this.leftDockPanel.Size = new System.Drawing.Size(304, 404);
            this.leftDockPanel.Text = StringTable.ReadString(7058);
            // 
            // pageListDockPanel
            // 
            this.pageListDockPanel.Controls.Add(this.pageListContainer);
            this.pageListDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.pageListDockPanel.Hint = StringTable.ReadString(7089);
            this.pageListDockPanel.ID = new System.Guid(StringTable.ReadString(7098));
            this.pageListDockPanel.ImageIndex = 2;
            this.pageListDockPanel.Location = new System.Drawing.Point(0, 0);
            this.pageListDockPanel.Name = StringTable.ReadString(7171);
            this.pageListDockPanel.OriginalSize = new System.Drawing.Size(304, 201);
            this.pageListDockPanel.Size = new System.Drawing.Size(304, 197);
            this.pageListDockPanel.Text = StringTable.ReadString(7194);
            // 
            // pageListContainer
            // 
            this.pageListContainer.Controls.Add(this.pageListView);
            this.pageListContainer.Location = new System.Drawing.Point(3, 25);
            this.pageListContainer.Name = StringTable.ReadString(7215);
            this.pageListContainer.Size = new System.Drawing.Size(298, 169);
            this.pageListContainer.TabIndex = 0;
            // 
            // pageListView
            // 
            this.pageListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.pageListColumn});
            this.pageListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageListView.FullRowSelect = true;
            this.pageListView.GridLines = true;
            this.pageListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.pageListView.Location = new System.Drawing.Point(0, 0);
            this.pageListView.MultiSelect = false;
            this.pageListView.Name = StringTable.ReadString(7256);
            this.pageListView.Size = new System.Drawing.Size(298, 169);
            this.pageListView.SmallImageList = this.imageList;
            this.pageListView.TabIndex = 5;
            this.pageListView.UseCompatibleStateImageBehavior = false;
            this.pageListView.View = System.Windows.Forms.View.Details;
            this.pageListView.ItemActivate += new System.EventHandler(this.OnListSelectionChanged);
            this.pageListView.Resize += new System.EventHandler(this.AutoSizeFirstColumn);
            this.pageListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseUpShowText);
            // 
            // pageListColumn
            // 
            this.pageListColumn.Text = StringTable.ReadString(7279);
            this.pageListColumn.Width = 183;
            // 
            // propertiesDockPanel
            // 
            this.propertiesDockPanel.Controls.Add(this.propertiesContainer);
            this.propertiesDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.propertiesDockPanel.ID = new System.Guid(StringTable.ReadString(7302));
            this.propertiesDockPanel.ImageIndex = 0;
            this.propertiesDockPanel.Location = new System.Drawing.Point(0, 197);
            this.propertiesDockPanel.Name = StringTable.ReadString(7375);
            this.propertiesDockPanel.OriginalSize = new System.Drawing.Size(304, 210);
            this.propertiesDockPanel.Size = new System.Drawing.Size(304, 207);
            this.propertiesDockPanel.Text = StringTable.ReadString(7400);
            // 
            // propertiesContainer
            // 
            this.propertiesContainer.Controls.Add(this.propertiesList);
            this.propertiesContainer.Location = new System.Drawing.Point(3, 25);
            this.propertiesContainer.Name = StringTable.ReadString(7441);
            this.propertiesContainer.Size = new System.Drawing.Size(298, 179);
            this.propertiesContainer.TabIndex = 0;
            // 
            // propertiesList
            // 
            this.propertiesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.propertyNameColumn,
            this.propertyValueColumn});
            this.propertiesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesList.FullRowSelect = true;
            this.propertiesList.GridLines = true;
            this.propertiesList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.propertiesList.Location = new System.Drawing.Point(0, 0);
            this.propertiesList.Name = StringTable.ReadString(7482);
            this.propertiesList.Size = new System.Drawing.Size(298, 179);
            this.propertiesList.TabIndex = 0;
            this.propertiesList.UseCompatibleStateImageBehavior = false;
            this.propertiesList.View = System.Windows.Forms.View.Details;
            this.propertiesList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseUpShowSecondColumn);
            // 
            // propertyNameColumn
            // 
            this.propertyNameColumn.Width = 150;
            // 
            // propertyValueColumn
            // 
            this.propertyValueColumn.Width = 144;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1046, 26);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 430);
            this.barDockControlBottom.Size = new System.Drawing.Size(1046, 30);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 404);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1046, 26);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 404);
            // 
            // documentTabs
            // 
            this.documentTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentTabs.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.documentTabs.Location = new System.Drawing.Point(304, 26);
            this.documentTabs.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this.documentTabs.Name = StringTable.ReadString(7523);
            this.documentTabs.Size = new System.Drawing.Size(460, 404);
            this.documentTabs.TabIndex = 7;
            this.documentTabs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTabMouseUp);
            this.documentTabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.OnTabPageChanged);
            this.documentTabs.CloseButtonClick += new System.EventHandler(this.OnClosePageButtonClick);
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.mainMenuBar,
            this.statusBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockManager = this.DockManager;
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.fileMenuItem,
            this.openLogFilesItem,
            this.countItem,
            this.editMenuItem,
            this.openItem,
            this.newDocumentItem,
            this.openDocumentItem,
            this.saveItem,
            this.saveAsItem,
            this.refreshItem,
            this.extraStatusItem,
            this.renamePageItem,
            this.removeItem,
            this.closeOtherPagesItem,
            this.pageFilterItem,
            this.machineColumnItem,
            this.companyColumnItem,
            this.userColumnItem,
            this.threadIdColumnItem,
            this.processColumnItem,
            this.groupColumnItem,
            this.sourceFileColumnItem,
            this.liveRefreshItem,
            this.autoPreviewItem,
            this.extraButtonItem1,
            this.extraButtonItem2,
            this.settingsMenuItem,
            this.editOptionsItem,
            this.navigateMenuItem,
            this.choosePageItem,
            this.advanceItem,
            this.retreatItem,
            this.statusItem,
            this.pageHighlightItem,
            this.viewMenuItem,
            this.toggleLeftPanelItem,
            this.toggleRightPanelItem,
            this.toggleBottomPanelItem,
            this.toggleTopPanelItem,
            this.helpMenuItem,
            this.readmeItem,
            this.purchaseItem,
            this.evaluationInfoItem,
            this.supportPageItem,
            this.feedbackPageItem,
            this.aboutItem,
            this.closeItem,
            this.pageMenuItem,
            this.runCommandItem,
            this.editSettingsItem,
            this.productColumnItem,
            this.assemblyColumnItem,
            this.copySelectedTextItem,
            this.copyPageItem,
            this.bestFitColumnsItem,
            this.addCriteriaMenuItem,
            this.addSessionCriteriaItem,
            this.addAppNameCriteriaItem,
            this.addHostNameCriteriaItem,
            this.addThreadCriteriaItem,
            this.addProcessCriteriaItem,
            this.extraButtonItem3,
            this.showHiddenItemsItem,
            this.addLevelCriteriaItem,
            this.extraSubItem,
            this.firstListItem,
            this.secondListItem,
            this.criteriaEditItem,
            this.startupOptionItem,
            this.closeAllTabsItem,
            this.copyTextItem,
            this.restoreLayoutItem});
            this.barManager.MainMenu = this.mainMenuBar;
            this.barManager.MaxItemId = 76;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.criteriaComboBox});
            this.barManager.ShowFullMenus = true;
            this.barManager.StatusBar = this.statusBar;
            // 
            // mainMenuBar
            // 
            this.mainMenuBar.BarName = StringTable.ReadString(7540);
            this.mainMenuBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.mainMenuBar.DockCol = 0;
            this.mainMenuBar.DockRow = 0;
            this.mainMenuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.mainMenuBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.fileMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.pageMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.navigateMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.settingsMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.viewMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.helpMenuItem)});
            this.mainMenuBar.OptionsBar.MultiLine = true;
            this.mainMenuBar.OptionsBar.UseWholeRow = true;
            this.mainMenuBar.Text = StringTable.ReadString(7540);
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Caption = StringTable.ReadString(7557);
            this.fileMenuItem.Id = 0;
            this.fileMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.newDocumentItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.openDocumentItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveAsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.openLogFilesItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeItem)});
            this.fileMenuItem.Name = StringTable.ReadString(7566);
            // 
            // newDocumentItem
            // 
            this.newDocumentItem.Caption = StringTable.ReadString(7581);
            this.newDocumentItem.Glyph = ImageResources.NewDocumentHS;
            this.newDocumentItem.Id = 5;
            this.newDocumentItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.N)));
            this.newDocumentItem.Name = StringTable.ReadString(7610);
            this.newDocumentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnNewClick);
            // 
            // openDocumentItem
            // 
            this.openDocumentItem.Caption = StringTable.ReadString(7639);
            this.openDocumentItem.Glyph = ImageResources.openfolderHS;
            this.openDocumentItem.Id = 6;
            this.openDocumentItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.O)));
            this.openDocumentItem.Name = StringTable.ReadString(7670);
            this.openDocumentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenDocumentClick);
            // 
            // saveItem
            // 
            this.saveItem.Caption = StringTable.ReadString(7701);
            this.saveItem.Glyph = ImageResources.saveHS;
            this.saveItem.Id = 7;
            this.saveItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveItem.Name = StringTable.ReadString(7726);
            this.saveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveClick);
            // 
            // saveAsItem
            // 
            this.saveAsItem.Caption = StringTable.ReadString(7757);
            this.saveAsItem.Glyph = ImageResources.saveHS;
            this.saveAsItem.Id = 8;
            this.saveAsItem.Name = StringTable.ReadString(7794);
            this.saveAsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSaveAsClick);
            // 
            // openLogFilesItem
            // 
            this.openLogFilesItem.Caption = StringTable.ReadString(7829);
            this.openLogFilesItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(7868))));
            this.openLogFilesItem.Id = 1;
            this.openLogFilesItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openLogFilesItem.Name = StringTable.ReadString(7913);
            this.openLogFilesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenLogFilesClick);
            // 
            // closeItem
            // 
            this.closeItem.Caption = StringTable.ReadString(7946);
            this.closeItem.Id = 50;
            this.closeItem.Name = StringTable.ReadString(7955);
            this.closeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCloseFormClick);
            // 
            // pageMenuItem
            // 
            this.pageMenuItem.Caption = StringTable.ReadString(7972);
            this.pageMenuItem.Id = 51;
            this.pageMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.renamePageItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyPageItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeOtherPagesItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.pageFilterItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.pageHighlightItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.editSettingsItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.startupOptionItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeAllTabsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.showHiddenItemsItem, true)});
            this.pageMenuItem.Name = StringTable.ReadString(7981);
            this.pageMenuItem.Popup += new System.EventHandler(this.OnPageMenuPopup);
            // 
            // refreshItem
            // 
            this.refreshItem.Caption = StringTable.ReadString(7996);
            this.refreshItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(8019))));
            this.refreshItem.Id = 9;
            this.refreshItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.refreshItem.Name = StringTable.ReadString(8054);
            this.refreshItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddDocumentClick);
            // 
            // renamePageItem
            // 
            this.renamePageItem.Caption = StringTable.ReadString(8077);
            this.renamePageItem.Glyph = ImageResources.PropertiesHS;
            this.renamePageItem.Id = 11;
            this.renamePageItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.renamePageItem.Name = StringTable.ReadString(8114);
            this.renamePageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRenameClick);
            // 
            // copyPageItem
            // 
            this.copyPageItem.Caption = StringTable.ReadString(8151);
            this.copyPageItem.Glyph = ImageResources.CopyHS;
            this.copyPageItem.Id = 57;
            this.copyPageItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
            this.copyPageItem.Name = StringTable.ReadString(8178);
            this.copyPageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCopyTabClick);
            // 
            // removeItem
            // 
            this.removeItem.Caption = StringTable.ReadString(8205);
            this.removeItem.Glyph = ImageResources.DeleteHS;
            this.removeItem.Id = 12;
            this.removeItem.Name = StringTable.ReadString(8226);
            this.removeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRemoveClick);
            // 
            // closeOtherPagesItem
            // 
            this.closeOtherPagesItem.Caption = StringTable.ReadString(8253);
            this.closeOtherPagesItem.Glyph = ImageResources.DeleteHS;
            this.closeOtherPagesItem.Id = 13;
            this.closeOtherPagesItem.Name = StringTable.ReadString(8288);
            this.closeOtherPagesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCloseOtherPagesClick);
            // 
            // pageFilterItem
            // 
            this.pageFilterItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.pageFilterItem.Caption = StringTable.ReadString(8327);
            this.pageFilterItem.Glyph = ImageResources.Filter2HS;
            this.pageFilterItem.Id = 14;
            this.pageFilterItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F)));
            this.pageFilterItem.Name = StringTable.ReadString(8358);
            this.pageFilterItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPageFilterItemClick);
            // 
            // pageHighlightItem
            // 
            this.pageHighlightItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.pageHighlightItem.Caption = StringTable.ReadString(8393);
            this.pageHighlightItem.Glyph = ImageResources.HighlightHS;
            this.pageHighlightItem.Id = 33;
            this.pageHighlightItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.M)));
            this.pageHighlightItem.Name = StringTable.ReadString(8424);
            this.pageHighlightItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPageHighlightItemClick);
            // 
            // editSettingsItem
            // 
            this.editSettingsItem.Caption = StringTable.ReadString(8461);
            this.editSettingsItem.Glyph = ImageResources.AppWindow_auto;
            this.editSettingsItem.Id = 53;
            this.editSettingsItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.R)));
            this.editSettingsItem.Name = StringTable.ReadString(8514);
            this.editSettingsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditSettingsClick);
            // 
            // startupOptionItem
            // 
            this.startupOptionItem.Caption = StringTable.ReadString(8561);
            this.startupOptionItem.Glyph = ImageResources.AppWindow_auto;
            this.startupOptionItem.Id = 72;
            this.startupOptionItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.A)));
            this.startupOptionItem.Name = StringTable.ReadString(8624);
            this.startupOptionItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnStartupOptionToggled);
            // 
            // closeAllTabsItem
            // 
            this.closeAllTabsItem.Caption = StringTable.ReadString(8685);
            this.closeAllTabsItem.Glyph = ImageResources.AppWindow_reapply;
            this.closeAllTabsItem.Id = 73;
            this.closeAllTabsItem.Name = StringTable.ReadString(8750);
            this.closeAllTabsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCloseAllTabsClick);
            // 
            // showHiddenItemsItem
            // 
            this.showHiddenItemsItem.Caption = StringTable.ReadString(8783);
            this.showHiddenItemsItem.Glyph = ImageResources.AppWindow_scroll;
            this.showHiddenItemsItem.Id = 66;
            this.showHiddenItemsItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.showHiddenItemsItem.Name = StringTable.ReadString(8818);
            this.showHiddenItemsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowHiddenItemsToggled);
            // 
            // navigateMenuItem
            // 
            this.navigateMenuItem.Caption = StringTable.ReadString(8857);
            this.navigateMenuItem.Id = 28;
            this.navigateMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.choosePageItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.advanceItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.retreatItem)});
            this.navigateMenuItem.Name = StringTable.ReadString(8874);
            // 
            // choosePageItem
            // 
            this.choosePageItem.Caption = StringTable.ReadString(8897);
            this.choosePageItem.Glyph = ImageResources.FindHS;
            this.choosePageItem.Id = 29;
            this.choosePageItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.choosePageItem.Name = StringTable.ReadString(8932);
            this.choosePageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnChoosePageClick);
            // 
            // advanceItem
            // 
            this.advanceItem.Caption = StringTable.ReadString(8949);
            this.advanceItem.Glyph = ImageResources.FindNext_VS;
            this.advanceItem.Id = 30;
            this.advanceItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F3);
            this.advanceItem.Name = StringTable.ReadString(8988);
            this.advanceItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAdvanceClick);
            // 
            // retreatItem
            // 
            this.retreatItem.Caption = StringTable.ReadString(9013);
            this.retreatItem.Glyph = ImageResources.FindPrevious_VS;
            this.retreatItem.Id = 31;
            this.retreatItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            this.retreatItem.Name = StringTable.ReadString(9060);
            this.retreatItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRetreatClick);
            // 
            // settingsMenuItem
            // 
            this.settingsMenuItem.Caption = StringTable.ReadString(9093);
            this.settingsMenuItem.Id = 26;
            this.settingsMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.editOptionsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.liveRefreshItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.autoPreviewItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.runCommandItem, true)});
            this.settingsMenuItem.Name = StringTable.ReadString(9104);
            this.settingsMenuItem.Popup += new System.EventHandler(this.UpdateItemStates);
            // 
            // editOptionsItem
            // 
            this.editOptionsItem.Caption = StringTable.ReadString(9121);
            this.editOptionsItem.Glyph = ImageResources.PropertiesHS;
            this.editOptionsItem.Id = 27;
            this.editOptionsItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.P)));
            this.editOptionsItem.Name = StringTable.ReadString(9164);
            this.editOptionsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditOptionsClick);
            // 
            // liveRefreshItem
            // 
            this.liveRefreshItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.liveRefreshItem.Caption = StringTable.ReadString(9207);
            this.liveRefreshItem.Glyph = ImageResources.connect;
            this.liveRefreshItem.Id = 22;
            this.liveRefreshItem.Name = StringTable.ReadString(9246);
            this.liveRefreshItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.liveRefreshItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnLiveRefreshClick);
            // 
            // autoPreviewItem
            // 
            this.autoPreviewItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.autoPreviewItem.Caption = StringTable.ReadString(9289);
            this.autoPreviewItem.Glyph = ImageResources.Web;
            this.autoPreviewItem.Id = 23;
            this.autoPreviewItem.Name = StringTable.ReadString(9326);
            this.autoPreviewItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.autoPreviewItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAutoPreviewClick);
            // 
            // runCommandItem
            // 
            this.runCommandItem.Caption = StringTable.ReadString(9367);
            this.runCommandItem.Glyph = ImageResources.clear;
            this.runCommandItem.Id = 52;
            this.runCommandItem.Name = StringTable.ReadString(9394);
            this.runCommandItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRunCommandClick);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.Caption = StringTable.ReadString(9423);
            this.viewMenuItem.Id = 34;
            this.viewMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleLeftPanelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleRightPanelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleBottomPanelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.toggleTopPanelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.restoreLayoutItem, true)});
            this.viewMenuItem.Name = StringTable.ReadString(9438);
            this.viewMenuItem.Popup += new System.EventHandler(this.SyncPanelCheckStates);
            // 
            // toggleLeftPanelItem
            // 
            this.toggleLeftPanelItem.Caption = StringTable.ReadString(7194);
            this.toggleLeftPanelItem.Glyph = ImageResources.method;
            this.toggleLeftPanelItem.Id = 39;
            this.toggleLeftPanelItem.Name = StringTable.ReadString(9459);
            this.toggleLeftPanelItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleLeftPanelClick);
            // 
            // toggleRightPanelItem
            // 
            this.toggleRightPanelItem.Caption = StringTable.ReadString(7400);
            this.toggleRightPanelItem.Glyph = ImageResources.PropertiesHS;
            this.toggleRightPanelItem.Id = 40;
            this.toggleRightPanelItem.Name = StringTable.ReadString(9494);
            this.toggleRightPanelItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleRightPanelClick);
            // 
            // toggleBottomPanelItem
            // 
            this.toggleBottomPanelItem.Caption = StringTable.ReadString(6442);
            this.toggleBottomPanelItem.Glyph = ImageResources.search_glyph;
            this.toggleBottomPanelItem.Id = 41;
            this.toggleBottomPanelItem.Name = StringTable.ReadString(9531);
            this.toggleBottomPanelItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleBottomPanelClick);
            // 
            // toggleTopPanelItem
            // 
            this.toggleTopPanelItem.Caption = StringTable.ReadString(6637);
            this.toggleTopPanelItem.Glyph = ImageResources.buffer;
            this.toggleTopPanelItem.Id = 42;
            this.toggleTopPanelItem.Name = StringTable.ReadString(9560);
            this.toggleTopPanelItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToggleTopPanelClick);
            // 
            // restoreLayoutItem
            // 
            this.restoreLayoutItem.Caption = StringTable.ReadString(9595);
            this.restoreLayoutItem.Glyph = ImageResources.refresh_reset;
            this.restoreLayoutItem.Id = 75;
            this.restoreLayoutItem.Name = StringTable.ReadString(9620);
            this.restoreLayoutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RestoreLayout);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Caption = StringTable.ReadString(9651);
            this.helpMenuItem.Id = 43;
            this.helpMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.readmeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.purchaseItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.evaluationInfoItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.supportPageItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.feedbackPageItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.aboutItem)});
            this.helpMenuItem.Name = StringTable.ReadString(9660);
            // 
            // readmeItem
            // 
            this.readmeItem.Caption = StringTable.ReadString(9675);
            this.readmeItem.Glyph = ImageResources.help;
            this.readmeItem.Id = 44;
            this.readmeItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.readmeItem.Name = StringTable.ReadString(9718);
            this.readmeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenReadmeClick);
            // 
            // purchaseItem
            // 
            this.purchaseItem.Caption = StringTable.ReadString(9735);
            this.purchaseItem.Glyph = ImageResources.cart;
            this.purchaseItem.Id = 45;
            this.purchaseItem.Name = StringTable.ReadString(9758);
            this.purchaseItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenPurchasePageClick);
            // 
            // evaluationInfoItem
            // 
            this.evaluationInfoItem.Caption = StringTable.ReadString(9783);
            this.evaluationInfoItem.Glyph = ImageResources.key;
            this.evaluationInfoItem.Id = 46;
            this.evaluationInfoItem.Name = StringTable.ReadString(9816);
            this.evaluationInfoItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowEvaluationInfoClick);
            // 
            // supportPageItem
            // 
            this.supportPageItem.Caption = StringTable.ReadString(9849);
            this.supportPageItem.Glyph = ImageResources.HomeHS;
            this.supportPageItem.Id = 47;
            this.supportPageItem.Name = StringTable.ReadString(9898);
            this.supportPageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenSupportPageClick);
            // 
            // feedbackPageItem
            // 
            this.feedbackPageItem.Caption = StringTable.ReadString(9923);
            this.feedbackPageItem.Glyph = ImageResources.help;
            this.feedbackPageItem.Id = 48;
            this.feedbackPageItem.Name = StringTable.ReadString(9972);
            this.feedbackPageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnOpenFeedbackPageClick);
            // 
            // aboutItem
            // 
            this.aboutItem.Caption = StringTable.ReadString(10003);
            this.aboutItem.Glyph = ImageResources.information;
            this.aboutItem.Id = 49;
            this.aboutItem.Name = StringTable.ReadString(10048);
            this.aboutItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowAboutDialogClick);
            // 
            // statusBar
            // 
            this.statusBar.BarName = StringTable.ReadString(10067);
            this.statusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.statusBar.DockCol = 0;
            this.statusBar.DockRow = 0;
            this.statusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.statusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.statusItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.countItem)});
            this.statusBar.OptionsBar.AllowQuickCustomization = false;
            this.statusBar.OptionsBar.DrawDragBorder = false;
            this.statusBar.OptionsBar.UseWholeRow = true;
            this.statusBar.Text = StringTable.ReadString(10067);
            // 
            // statusItem
            // 
            this.statusItem.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.statusItem.Caption = StringTable.ReadString(10080);
            this.statusItem.Id = 32;
            this.statusItem.Name = StringTable.ReadString(10093);
            this.statusItem.TextAlignment = System.Drawing.StringAlignment.Near;
            this.statusItem.Width = 32;
            // 
            // countItem
            // 
            this.countItem.Caption = StringTable.ReadString(10106);
            this.countItem.Id = 2;
            this.countItem.Name = StringTable.ReadString(10135);
            this.countItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // editMenuItem
            // 
            this.editMenuItem.Caption = StringTable.ReadString(7972);
            this.editMenuItem.Id = 3;
            this.editMenuItem.Name = StringTable.ReadString(10160);
            // 
            // openItem
            // 
            this.openItem.Caption = StringTable.ReadString(10183);
            this.openItem.Id = 4;
            this.openItem.Name = StringTable.ReadString(10192);
            // 
            // extraStatusItem
            // 
            this.extraStatusItem.Caption = StringTable.ReadString(10106);
            this.extraStatusItem.Id = 10;
            this.extraStatusItem.Name = StringTable.ReadString(10106);
            this.extraStatusItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // machineColumnItem
            // 
            this.machineColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.machineColumnItem.Caption = StringTable.ReadString(10221);
            this.machineColumnItem.Id = 15;
            this.machineColumnItem.Name = StringTable.ReadString(10226);
            this.machineColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMachineColumnClick);
            // 
            // companyColumnItem
            // 
            this.companyColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.companyColumnItem.Caption = StringTable.ReadString(10259);
            this.companyColumnItem.Id = 16;
            this.companyColumnItem.Name = StringTable.ReadString(10300);
            this.companyColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCompanyColumnClick);
            // 
            // userColumnItem
            // 
            this.userColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.userColumnItem.Caption = StringTable.ReadString(10347);
            this.userColumnItem.Id = 17;
            this.userColumnItem.Name = StringTable.ReadString(10366);
            this.userColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnUserColumnClick);
            // 
            // threadIdColumnItem
            // 
            this.threadIdColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.threadIdColumnItem.Caption = StringTable.ReadString(10411);
            this.threadIdColumnItem.Id = 18;
            this.threadIdColumnItem.Name = StringTable.ReadString(10428);
            this.threadIdColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnThreadIdColumnClick);
            // 
            // processColumnItem
            // 
            this.processColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.processColumnItem.Caption = StringTable.ReadString(10471);
            this.processColumnItem.Id = 19;
            this.processColumnItem.Name = StringTable.ReadString(10486);
            this.processColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnProcessColumnClick);
            // 
            // groupColumnItem
            // 
            this.groupColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.groupColumnItem.Caption = StringTable.ReadString(10529);
            this.groupColumnItem.Id = 20;
            this.groupColumnItem.Name = StringTable.ReadString(10548);
            this.groupColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnGroupColumnClick);
            // 
            // sourceFileColumnItem
            // 
            this.sourceFileColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.sourceFileColumnItem.Caption = StringTable.ReadString(10593);
            this.sourceFileColumnItem.Id = 21;
            this.sourceFileColumnItem.Name = StringTable.ReadString(10614);
            this.sourceFileColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSourceFileColumnClick);
            // 
            // extraButtonItem1
            // 
            this.extraButtonItem1.Caption = StringTable.ReadString(10661);
            this.extraButtonItem1.Id = 24;
            this.extraButtonItem1.Name = StringTable.ReadString(10661);
            // 
            // extraButtonItem2
            // 
            this.extraButtonItem2.Caption = StringTable.ReadString(10690);
            this.extraButtonItem2.Id = 25;
            this.extraButtonItem2.Name = StringTable.ReadString(10690);
            // 
            // productColumnItem
            // 
            this.productColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.productColumnItem.Caption = StringTable.ReadString(10719);
            this.productColumnItem.Id = 54;
            this.productColumnItem.Name = StringTable.ReadString(10764);
            this.productColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnProductColumnClick);
            // 
            // assemblyColumnItem
            // 
            this.assemblyColumnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.assemblyColumnItem.Caption = StringTable.ReadString(10831);
            this.assemblyColumnItem.Id = 55;
            this.assemblyColumnItem.Name = StringTable.ReadString(10868);
            this.assemblyColumnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAssemblyColumnClick);
            // 
            // copySelectedTextItem
            // 
            this.copySelectedTextItem.Caption = StringTable.ReadString(10927);
            this.copySelectedTextItem.Glyph = ImageResources.CopyHS;
            this.copySelectedTextItem.Id = 56;
            this.copySelectedTextItem.Name = StringTable.ReadString(10936);
            this.copySelectedTextItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCopySelectedTextClick);
            // 
            // bestFitColumnsItem
            // 
            this.bestFitColumnsItem.Caption = StringTable.ReadString(10961);
            this.bestFitColumnsItem.Glyph = ImageResources.Move_Back_Next;
            this.bestFitColumnsItem.Id = 58;
            this.bestFitColumnsItem.Name = StringTable.ReadString(11000);
            this.bestFitColumnsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBestFitColumnsClick);
            // 
            // addCriteriaMenuItem
            // 
            this.addCriteriaMenuItem.Caption = StringTable.ReadString(11043);
            this.addCriteriaMenuItem.Glyph = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(11084))));
            this.addCriteriaMenuItem.Id = 59;
            this.addCriteriaMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.addSessionCriteriaItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addAppNameCriteriaItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addHostNameCriteriaItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addThreadCriteriaItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addProcessCriteriaItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addLevelCriteriaItem)});
            this.addCriteriaMenuItem.Name = StringTable.ReadString(11133);
            // 
            // addSessionCriteriaItem
            // 
            this.addSessionCriteriaItem.Caption = StringTable.ReadString(10471);
            this.addSessionCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addSessionCriteriaItem.Id = 60;
            this.addSessionCriteriaItem.Name = StringTable.ReadString(11170);
            this.addSessionCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddSessionCriteriaClick);
            // 
            // addAppNameCriteriaItem
            // 
            this.addAppNameCriteriaItem.Caption = StringTable.ReadString(10411);
            this.addAppNameCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addAppNameCriteriaItem.Id = 61;
            this.addAppNameCriteriaItem.Name = StringTable.ReadString(11201);
            this.addAppNameCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddAppNameCriteriaClick);
            // 
            // addHostNameCriteriaItem
            // 
            this.addHostNameCriteriaItem.Caption = StringTable.ReadString(10347);
            this.addHostNameCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addHostNameCriteriaItem.Id = 62;
            this.addHostNameCriteriaItem.Name = StringTable.ReadString(11232);
            this.addHostNameCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddHostNameCriteriaClick);
            // 
            // addThreadCriteriaItem
            // 
            this.addThreadCriteriaItem.Caption = StringTable.ReadString(10529);
            this.addThreadCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addThreadCriteriaItem.Id = 63;
            this.addThreadCriteriaItem.Name = StringTable.ReadString(11265);
            this.addThreadCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddThreadCriteriaClick);
            // 
            // addProcessCriteriaItem
            // 
            this.addProcessCriteriaItem.Caption = StringTable.ReadString(10593);
            this.addProcessCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addProcessCriteriaItem.Id = 64;
            this.addProcessCriteriaItem.Name = StringTable.ReadString(11298);
            this.addProcessCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddProcessCriteriaClick);
            // 
            // addLevelCriteriaItem
            // 
            this.addLevelCriteriaItem.Caption = StringTable.ReadString(4551);
            this.addLevelCriteriaItem.Glyph = ImageResources.AppWindow;
            this.addLevelCriteriaItem.Id = 67;
            this.addLevelCriteriaItem.Name = StringTable.ReadString(11333);
            this.addLevelCriteriaItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnAddLevelCriteriaClick);
            // 
            // extraButtonItem3
            // 
            this.extraButtonItem3.Caption = StringTable.ReadString(11360);
            this.extraButtonItem3.Id = 65;
            this.extraButtonItem3.Name = StringTable.ReadString(11360);
            // 
            // extraSubItem
            // 
            this.extraSubItem.Caption = StringTable.ReadString(11389);
            this.extraSubItem.Id = 68;
            this.extraSubItem.Name = StringTable.ReadString(11414);
            // 
            // firstListItem
            // 
            this.firstListItem.Caption = StringTable.ReadString(11443);
            this.firstListItem.Id = 69;
            this.firstListItem.Name = StringTable.ReadString(11460);
            // 
            // secondListItem
            // 
            this.secondListItem.Caption = StringTable.ReadString(11485);
            this.secondListItem.Glyph = ImageResources.view;
            this.secondListItem.Id = 70;
            this.secondListItem.Name = StringTable.ReadString(11510);
            // 
            // criteriaEditItem
            // 
            this.criteriaEditItem.Caption = StringTable.ReadString(11537);
            this.criteriaEditItem.Edit = this.criteriaComboBox;
            this.criteriaEditItem.Glyph = ImageResources.FindHS;
            this.criteriaEditItem.Id = 71;
            this.criteriaEditItem.Name = StringTable.ReadString(11580);
            this.criteriaEditItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.criteriaEditItem.Width = 200;
            this.criteriaEditItem.EditValueChanged += new System.EventHandler(this.OnEditValueChangedSelectNode);
            // 
            // criteriaComboBox
            // 
            this.criteriaComboBox.AutoHeight = false;
            this.criteriaComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.criteriaComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(StringTable.ReadString(11605), null, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(StringTable.ReadString(11622), null, -1)});
            this.criteriaComboBox.Name = StringTable.ReadString(11653);
            this.criteriaComboBox.SmallImages = this.imageCollection;
            // 
            // copyTextItem
            // 
            this.copyTextItem.Caption = StringTable.ReadString(10927);
            this.copyTextItem.Glyph = ImageResources.CopyHS;
            this.copyTextItem.Id = 74;
            this.copyTextItem.Name = StringTable.ReadString(11710);
            this.copyTextItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CopyTextToClipboard);
            // 
            // contextMenu
            // 
            this.contextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.renamePageItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyPageItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeOtherPagesItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.pageFilterItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.pageHighlightItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.editSettingsItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.startupOptionItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeAllTabsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.showHiddenItemsItem, true)});
            this.contextMenu.Manager = this.barManager;
            this.contextMenu.Name = StringTable.ReadString(11727);
            // 
            // pageContextMenu
            // 
            this.pageContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.machineColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.companyColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.productColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.assemblyColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.userColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.threadIdColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.processColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.groupColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.sourceFileColumnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bestFitColumnsItem, true)});
            this.pageContextMenu.Manager = this.barManager;
            this.pageContextMenu.Name = StringTable.ReadString(11748);
            this.pageContextMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.RefreshViewOptionItems);
            // 
            // sharedImages
            // 
            this.sharedImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ReadString(11791))));
            this.sharedImages.Images.SetKeyName(0, StringTable.ReadString(11846));
            this.sharedImages.Images.SetKeyName(1, StringTable.ReadString(11865));
            this.sharedImages.Images.SetKeyName(2, StringTable.ReadString(11890));
            this.sharedImages.Images.SetKeyName(3, StringTable.ReadString(11913));
            this.sharedImages.Images.SetKeyName(4, StringTable.ReadString(11932));
            this.sharedImages.Images.SetKeyName(5, StringTable.ReadString(11951));
            // 
            // copyContextMenu
            // 
            this.copyContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.copyTextItem)});
            this.copyContextMenu.Manager = this.barManager;
            this.copyContextMenu.Name = StringTable.ReadString(11984);
            // 
            // listContextMenu
            // 
            this.listContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.copySelectedTextItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.addCriteriaMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.criteriaEditItem)});
            this.listContextMenu.Manager = this.barManager;
            this.listContextMenu.Name = StringTable.ReadString(12011);
            this.listContextMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.OnPopupOpeningRefreshItems);
            // 
            // toolImages
            // 
            this.toolImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ReadString(12038))));
            this.toolImages.Images.SetKeyName(0, StringTable.ReadString(12089));
            this.toolImages.Images.SetKeyName(1, StringTable.ReadString(12120));
            this.toolImages.Images.SetKeyName(2, StringTable.ReadString(12151));
            this.toolImages.Images.SetKeyName(3, StringTable.ReadString(12182));
            this.toolImages.Images.SetKeyName(4, StringTable.ReadString(6159));
            this.toolImages.Images.SetKeyName(5, StringTable.ReadString(12199));
            this.toolImages.Images.SetKeyName(6, StringTable.ReadString(12220));
            this.toolImages.Images.SetKeyName(7, StringTable.ReadString(12249));
            this.toolImages.Images.SetKeyName(8, StringTable.ReadString(12270));
            this.toolImages.Images.SetKeyName(9, StringTable.ReadString(11913));
            this.toolImages.Images.SetKeyName(10, StringTable.ReadString(12291));
            this.toolImages.Images.SetKeyName(11, StringTable.ReadString(12308));
            this.toolImages.Images.SetKeyName(12, StringTable.ReadString(12327));
            this.toolImages.Images.SetKeyName(13, StringTable.ReadString(12358));
            this.toolImages.Images.SetKeyName(14, StringTable.ReadString(12383));
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1046, 460);
            this.Controls.Add(this.documentTabs);
            this.Controls.Add(this.leftDockPanel);
            this.Controls.Add(this.rightDockPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = StringTable.ReadString(12414);
            this.Text = StringTable.ReadString(12431);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            this.rightDockPanel.ResumeLayout(false);
            this.detailsDockPanel.ResumeLayout(false);
            this.detailsContainer.ResumeLayout(false);
            this.tabsDockPanel.ResumeLayout(false);
            this.tabsContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainTabControl)).EndInit();
            this.mainTabControl.ResumeLayout(false);
            this.mainTabPage.ResumeLayout(false);
            this.secondaryTabPage.ResumeLayout(false);
            this.leftDockPanel.ResumeLayout(false);
            this.pageListDockPanel.ResumeLayout(false);
            this.pageListContainer.ResumeLayout(false);
            this.propertiesDockPanel.ResumeLayout(false);
            this.propertiesContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.documentTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.criteriaComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharedImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.copyContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolImages)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
