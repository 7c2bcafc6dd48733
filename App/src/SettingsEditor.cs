/*
 * Shows a log entry's contents as editable settings in a categorized PropertyGrid that fills the
 * control and is bound to a single EditorSettings object. The host calls ShowItem for each entry.
 * ShowItem decodes the entry's bytes as UTF-8, splits them with ItemListView.ParseSections,
 * rebuilds the settings item list in place and refreshes the grid. Values shown in the grid come
 * from OnValueRequested, which turns each value into display text.
 */
using System;

namespace App
{
    public class SettingsEditor : System.Windows.Forms.UserControl, IViewHost
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PropertyGrid propertyGrid = new System.Windows.Forms.PropertyGrid();

        private EditorSettings settings = new EditorSettings();

        public SettingsEditor()
        {
            InitializeComponent();

            Controls.Add(propertyGrid);
            
            propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;

            // OnValueRequested answers each request from the settings object by setting the result
            // to the value's display text.
            settings.SetValueHandler(new LogEventHandler(OnValueRequested));

            propertyGrid.HelpVisible = false;
            propertyGrid.ToolbarVisible = false;
            // The grid keeps this one settings instance, so ShowItem rebuilds its item list in
            // place instead of assigning a new object.
            propertyGrid.SelectedObject = settings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TextLoggerView";
            this.Size = new System.Drawing.Size(336, 316);
            this.Load += new System.EventHandler(SettingsEditor_Load);
            this.ResumeLayout(false);

        }

        private void OnValueRequested(object sender, DataContext args)
        {
            args.SetResult(args.GetValue().ToDisplayText());
        }

        private void SettingsEditor_Load(object sender, System.EventArgs e)
        {
        }

        void IViewHost.ShowItem(LogEntry entry)
        {
            // Clearing first keeps items from the previously shown entry out of the new list.
            settings.GetItems().Clear();

            byte[] data = entry.Data.GetBytes();

            if(data != null)
            {
                string text = System.Text.Encoding.UTF8.GetString(data);

                System.Collections.ArrayList sections = ItemListView.ParseSections(text);

                if(sections.Count > 0)
                {
                    int index = 0;

                    // The loop expects a category string, then name/value pairs, with a null
                    // closing each group and another null closing the list. For example, Net,
                    // host, a, port, 80, null, null yields host=a and port=80 under Net.
                    while(sections[index] != null)
                    {
                        string category = sections[index] as string;

                        index++;

                        while(sections[index] != null)
                        {
                            SettingItem item = new SettingItem(sections[index] as string, typeof(string), category);

                            // The value is the element right after the name and goes through
                            // LogHelper.OrPlaceholderIfEmpty first.
                            item.SetValue(LogHelper.OrPlaceholderIfEmpty(sections[index + 1] as string));

                            settings.GetItems().Add(item);

                            index += 2;
                        }

                        index++;
                    }
                }

                // If parsing yields no items, one err item under Severity is shown so the grid is
                // not left empty.
                if(settings.GetItems().Count == 0)
                {
                    SettingItem errorItem = new SettingItem("err", typeof(string), "Severity");

                    errorItem.SetValue("");

                    settings.GetItems().Add(errorItem);
                }
            }
            else
            {
                SettingItem dataItem = new SettingItem("Data", typeof(string), "Data");

                dataItem.SetValue("");

                settings.GetItems().Add(dataItem);
            }

            // Refresh is needed because the selected object was changed in place rather than
            // reassigned.
            propertyGrid.Refresh();
        }

#region Interface Implementations
		System.Windows.Forms.Control IViewHost.HostControl { get
		{
			return this;
		}
		}
#endregion

    }

}
