/*
 * A user control that fills itself with a details-mode list view and, when asked to show a log
 * entry, rebuilds the table from the entry's string data. The bytes are decoded as UTF-8 and split
 * into fields: a column count, a header flag, optional header names, then cell values laid out row
 * by row. When the entry has no string data, a placeholder column and row are shown instead. Any
 * exception is swallowed, which leaves whatever had been built up to that point.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace App
{
    public class TableView : UserControl, IViewHost {
        private IContainer components;
        private ListView listView;

        public TableView() {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            listView = new ListView();
            this.SuspendLayout();
            listView.Dock = DockStyle.Fill;
            listView.FullRowSelect = true;
            listView.GridLines = true;
            listView.Location = new System.Drawing.Point( 0, 0 );
            listView.Name = StringTable.ReadString( 22909 );
            listView.Size = new System.Drawing.Size( 150, 150 );
            listView.TabIndex = 0;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 8f, 16f );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add( listView );
            this.Name = StringTable.ReadString( 25036 );
            this.ResumeLayout( false );
        }

        void IViewHost.ShowItem( LogEntry entry ) {
            try {
                ListView view = listView;

                view.Items.Clear();
                view.Columns.Clear();

                byte[] bytes = entry.StringData.GetBytes();
                if (bytes != null) {
                    string text = Encoding.UTF8.GetString( bytes );
                    ArrayList fields = ItemListView.SplitFields( text );
                    if ( fields.Count == 0 ) {
                        return;
                    }

                    // A non-numeric count, a non-boolean flag, or a list with only one field
                    // throws here, and the outer catch leaves the view empty.
                    int columnCount = int.Parse( fields[0] as string );
                    bool hasHeaders = bool.Parse( fields[1] as string );

                    int index = 2;
                    int i;
                    for ( i = 0; i < columnCount; i++ ) {
                        string columnName;
                        // When the header names run out, later columns get a generated name
                        // numbered from 1; for example, the third column gets the suffix 3.
                        if ( hasHeaders && index + i < fields.Count ) {
                            columnName = fields[index + i] as string;
                        } else {
                            columnName = StringTable.ReadString( 25067 ) + (i + 1);
                        }
                        view.Columns.Add( columnName );
                    }
                    if ( hasHeaders ) {
                        // This skips the header names only when they are present; if fewer than
                        // columnCount were given, index passes the end and no rows are added.
                        index += i;
                    }

                    // Add the rest of the items:

                    while ( index < fields.Count ) {
                        // Example: fields 3, True, A, B, C, 1, 2, 3, 4 give columns A, B, C and
                        // index 5; the row "1" takes subitems "2" and "3" (index 8), then "4"
                        // forms a short row with no subitems.
                        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem( LogHelper.OrPlaceholderIfEmpty( fields[index] as string ) );

                        index++;

                        int subIndex;
                        for ( subIndex = 0; subIndex < columnCount - 1; subIndex++ ) {
                            if ( index + subIndex >= fields.Count ) {
                                break;
                            }

                            item.SubItems.Add( LogHelper.OrPlaceholderIfEmpty( fields[index + subIndex] as string ) );
                        }

                        view.Items.Add( item );
                        index += subIndex;
                    }
                } else {
                    listView.Columns.Add( StringTable.ReadString(25082) );
                    listView.Items.Add( StringTable.ReadString(21397) );
                }

                // Sizes columns to their content first; the loop below then raises any column
                // narrower than 100 pixels to 100.
                view.AutoResizeColumns( ColumnHeaderAutoResizeStyle.ColumnContent );

                foreach ( ColumnHeader column in view.Columns ) {
                    if ( column.Width < 100 ) {
                        column.Width = 100;
                    }
                }
            } catch {
            }
        }

        Control IViewHost.HostControl { get {
            return this;
        }
        }
    }
}
