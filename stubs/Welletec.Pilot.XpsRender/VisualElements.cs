// Plain stand-in for the maker's UI toolkit (Welletec.Pilot.VisualElements), not that library:
// property-change base, settings serialization that keeps nothing, grid layouts and the
// exception dialog, with only the members that src/ uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Welletec.Pilot.VisualElements.Tools
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }
    }

    public static class Properties
    {
        public static string GetName<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    public enum StoreKind
    {
        User
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SerializableSettingAttribute : Attribute
    {
        public SerializableSettingAttribute()
        {
        }

        public SerializableSettingAttribute(StoreKind storeKind)
        {
        }
    }

    public interface ISupportSettingsSerialization
    {
        string UniqueName { get; }

        void FillDefaultValues(Dictionary<string, object> defaultValuesByName);
    }

    public class SettingsStoreFactory
    {
        public SettingsStoreFactory(string storeFolder = null)
        {
        }
    }

    /// <summary>
    /// Stores nothing: Restore and Save leave the settings object as it is.
    /// </summary>
    public class SettingsSerializer
    {
        public SettingsSerializer(SettingsStoreFactory storeFactory, List<Type> knownTypes, string applicationName)
        {
        }

        public static SettingsSerializer Current { get; internal set; }

        public void Restore(ISupportSettingsSerialization settings)
        {
        }

        public void Save(ISupportSettingsSerialization settings)
        {
        }
    }

    public static class LayoutSerializer
    {
        public static void SetApplicationSettingsSerializer(SettingsSerializer serializer)
        {
            SettingsSerializer.Current = serializer;
        }
    }

    public class GridLayoutInfoS
    {
        public static GridLayoutInfoS GetSortByFirstColumnLayout(ListSortDirection direction)
        {
            return null;
        }

        public static GridLayoutInfoS FromDataGrid(DataGrid dataGrid)
        {
            return null;
        }

        public static void ApplyToDataGrid(DataGrid dataGrid, GridLayoutInfoS layout)
        {
        }
    }
}

namespace Welletec.Pilot.VisualElements.Controls.Windows
{
    public interface ITitleProvider
    {
        string Title { get; }
    }
}

namespace Welletec.Pilot.VisualElements.Dialogs
{
    /// <summary>
    /// Shows the exception it is given as its DataContext.
    /// </summary>
    public class ExceptionDialog : Window
    {
        public ExceptionDialog()
        {
            SetBinding(ContentProperty, new Binding());
        }
    }

    public class ExceptionDialogViewModelBuilder
    {
        public ExceptionDialogViewModelBuilder(Assembly assembly)
        {
        }

        /// <summary>
        /// The view model is the exception itself.
        /// </summary>
        public object Exception(Exception exception, string details)
        {
            return exception;
        }
    }
}
