/*
 * Carries a setting item and a data object as event arguments, and adds a string extension that
 * turns empty text into the log helper's placeholder for display.
 */
using System;

namespace App {
    internal class DataContext : EventArgs {
        private SettingItem item;
        private object data;

        internal DataContext( SettingItem item, object data ) {
            this.item = item;
            this.data = data;
        }

        public SettingItem GetItem() {
            return item;
        }

        public object GetData() {
            return data;
        }

        /// <summary>
        /// Replaces the held object; GetValue returns it only when it is a string, and null for any
        /// other type.
        /// </summary>
        public void SetData( object data ) {
            this.data = data;
        }

        // The names the settings viewer's value handler calls these under.
        internal string GetValue() { return GetData() as string; }
        internal void SetResult( object data ) { SetData( data ); }
    }

    internal static class DisplayText {
        internal static string ToDisplayText( this string s ) { return LogHelper.OrPlaceholderIfEmpty( s ); }
    }
}
