/*
 * Describes one setting as a set of mutable fields: name, type name, category, group, value,
 * editor, description, attributes and a free tag. The constructors chain into the five-argument
 * one, and the seven-argument ones then add editor and description. Each overload that takes a
 * Type instead of a string stores that type's assembly-qualified name, so the item holds types
 * only as strings. The getters and setters read and write each field directly.
 */
using System;

namespace App {
    internal class SettingItem {
        private System.Attribute[] attributes;
        private string category;
        private object value;
        private string group;
        private string editor;
        private string name;
        private string typeName;
        private string description;
        /// <summary>
        /// Public field that GetTag and SetTag also read and write, so both routes see the same
        /// value.
        /// </summary>
        internal object Tag;

        public SettingItem( string name, string typeName )
            : this( name, typeName, null, null, null ) {
        }

        /// <summary>
        /// Reading AssemblyQualifiedName dereferences the argument, so a null Type throws
        /// NullReferenceException before any field is set.
        /// </summary>
        public SettingItem( string name, Type type )
            : this( name, type.AssemblyQualifiedName, null, null, null ) {
        }

        public SettingItem( string name, string typeName, string category )
            : this( name, typeName, category, null, null ) {
        }

        public SettingItem( string name, Type type, string category )
            : this( name, type.AssemblyQualifiedName, category, null, null ) {
        }

        public SettingItem( string name, string typeName, string category, string group )
            : this( name, typeName, category, group, null ) {
        }

        public SettingItem( string name, Type type, string category, string group )
            : this( name, type.AssemblyQualifiedName, category, group, null ) {
        }

        /// <summary>
        /// The only constructor that assigns fields itself; any field it is not given, such as
        /// editor or description, stays null.
        /// </summary>
        public SettingItem( string name, string typeName, string category, string group, object value ) {
            this.name = name;
            this.typeName = typeName;
            this.category = category;
            this.group = group;
            this.value = value;
            // Attributes stay null until SetAttributes is called, so callers must handle a null
            // array.
            attributes = null;
        }

        public SettingItem( string name, Type type, string category, string group, object value )
            : this( name, type.AssemblyQualifiedName, category, group, value ) {
        }

        /// <summary>
        /// Runs after the chained constructor, so the base fields are already set when editor and
        /// description are added.
        /// </summary>
        public SettingItem( string name, string typeName, string category, string group, object value, string editor, string description )
            : this( name, typeName, category, group, value ) {
                this.editor = editor;
                this.description = description;
        }

        public SettingItem( string name, Type type, string category, string group, object value, string editor, string description )
            : this( name, type.AssemblyQualifiedName, category, group, value, editor, description ) {
        }

        /// <summary>
        /// A null editor Type throws here, while a null editor string is simply stored.
        /// </summary>
        public SettingItem( string name, string typeName, string category, string group, object value, Type editor, string description )
            : this( name, typeName, category, group, value, editor.AssemblyQualifiedName, description ) {
        }

        public SettingItem( string name, Type type, string category, string group, object value, Type editor, string description )
            : this( name, type.AssemblyQualifiedName, category, group, value, editor.AssemblyQualifiedName, description ) {
        }

        /// <summary>
        /// A description given as a Type is stored as that type's assembly-qualified name, not as
        /// readable text.
        /// </summary>
        public SettingItem( string name, string typeName, string category, string group, object value, string editor, Type description )
            : this( name, typeName, category, group, value, editor, description.AssemblyQualifiedName ) {
        }

        public SettingItem( string name, Type type, string category, string group, object value, string editor, Type description )
            : this( name, type.AssemblyQualifiedName, category, group, value, editor, description.AssemblyQualifiedName ) {
        }

        public SettingItem( string name, string typeName, string category, string group, object value, Type editor, Type description )
            : this( name, typeName, category, group, value, editor.AssemblyQualifiedName, description.AssemblyQualifiedName ) {
        }

        public SettingItem( string name, Type type, string category, string group, object value, Type editor, Type description )
            : this( name, type.AssemblyQualifiedName, category, group, value, editor.AssemblyQualifiedName, description.AssemblyQualifiedName ) {
        }

        public object GetTag() {
            return Tag;
        }

        public void SetTag( object tag ) {
            Tag = tag;
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes its elements also changes the
        /// item.
        /// </summary>
        public Attribute[] GetAttributes() {
            return attributes;
        }

        public void SetAttributes( Attribute[] attributes ) {
            this.attributes = attributes;
        }

        public string GetCategory() {
            return category;
        }

        public void SetCategory( string category ) {
            this.category = category;
        }

        public string GetDescription() {
            return description;
        }

        public void SetDescription( string description ) {
            this.description = description;
        }

        /// <summary>
        /// Any object, including null; nothing checks it against the type name.
        /// </summary>
        public object GetValue() {
            return value;
        }

        public void SetValue( object value ) {
            this.value = value;
        }

        public string GetGroup() {
            return group;
        }

        public void SetGroup( string group ) {
            this.group = group;
        }

        public string GetEditor() {
            return editor;
        }

        public void SetEditor( string editor ) {
            this.editor = editor;
        }

        public string GetName() {
            return name;
        }

        public void SetName( string name ) {
            this.name = name;
        }

        public string GetTypeName() {
            return typeName;
        }

        public void SetTypeName( string typeName ) {
            this.typeName = typeName;
        }
    }
}
