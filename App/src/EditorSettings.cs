using System;
using System.Collections;
using System.ComponentModel;

namespace App
{
    /// <summary>
    /// A property bag for a PropertyGrid: each SettingItem is one row, and each row's value is
    /// passed through the value handler before it is shown.
    /// </summary>
    internal class EditorSettings : ICustomTypeDescriptor
    {
        ArrayList items = new ArrayList();
        LogEventHandler valueHandler;

        internal IList GetItems()
        {
            return items;
        }

        internal void SetValueHandler(LogEventHandler handler)
        {
            valueHandler = handler;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            PropertyDescriptor[] rows = new PropertyDescriptor[items.Count];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new ItemDescriptor(this, (SettingItem) items[i]);
            return new PropertyDescriptorCollection(rows);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor) this).GetProperties(null); }
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        class ItemDescriptor : PropertyDescriptor
        {
            EditorSettings owner;
            SettingItem item;

            internal ItemDescriptor(EditorSettings owner, SettingItem item)
                : base(item.GetName(), new Attribute[] { new CategoryAttribute(item.GetCategory()) })
            {
                this.owner = owner;
                this.item = item;
            }

            public override Type ComponentType { get { return typeof(EditorSettings); } }
            public override Type PropertyType { get { return Type.GetType(item.GetTypeName()); } }
            public override bool IsReadOnly { get { return false; } }

            public override object GetValue(object component)
            {
                DataContext context = new DataContext(item, item.GetValue());
                owner.valueHandler(owner, context);
                return context.GetData();
            }

            public override void SetValue(object component, object value) { item.SetValue(value); }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
