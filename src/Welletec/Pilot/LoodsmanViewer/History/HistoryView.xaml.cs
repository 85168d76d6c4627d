/*
 * Grid view for a document's change history; it persists its column layout through
 * SettingsSerializer.Current. The layout is restored once on the first Loaded, and saved on the
 * first Unloaded and again when dispatcher shutdown starts, with each handler detaching itself
 * after one run. A row selection is queued on the dispatcher and then tells the view model to
 * select the item and open that version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Welletec.Pilot.VisualElements.Tools;

namespace Welletec.Pilot.LoodsmanViewer.History
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ISupportSettingsSerialization
    {

        /// <summary>
        /// The property's change callback copies each new value into layoutRoot's DataContext,
        /// which is where the grid binds.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(HistoryViewModel), typeof(HistoryView), new PropertyMetadata(null, OnViewModelChanged));

        public HistoryView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // Saving at shutdown covers a view that is never unloaded. Unsubscribe removes this
            // handler when the owner disposes of the view first.
            Dispatcher.ShutdownStarted += OnDispatcherShutdownStarted;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Detaching first makes the restore run only once, even if the view is loaded again.
            Loaded -= OnLoaded;

            SettingsSerializer.Current.Restore(this);
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Unloaded -= OnUnloaded;

            SettingsSerializer.Current.Save(this);
        }

        private void OnDispatcherShutdownStarted(object sender, EventArgs eventArgs)
        {
            Dispatcher.ShutdownStarted -= OnDispatcherShutdownStarted;

            SettingsSerializer.Current.Save(this);
        }

        public HistoryViewModel ViewModel
        {
            // The getter reads layoutRoot's DataContext, while the setter assigns the view's own
            // DataContext.
            get => layoutRoot.DataContext as HistoryViewModel;
            set => DataContext = value;
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (HistoryView)d;
            view.layoutRoot.DataContext = e.NewValue;
        }

        public string UniqueName => "History Grid";

        public void FillDefaultValues(Dictionary<string, object> defaultValuesByName)
        {
            // The default is keyed by the GridLayout property name, so with no saved settings the
            // grid sorts by its first column, newest first.
            defaultValuesByName[
                    Properties.GetName<HistoryView>(x => x.GridLayout)] =
                GridLayoutInfoS.GetSortByFirstColumnLayout(ListSortDirection.Descending);
        }

        [SerializableSetting]
        public GridLayoutInfoS GridLayout
        {
            get => GridLayoutInfoS.FromDataGrid(historyDataGrid);

            set => GridLayoutInfoS.ApplyToDataGrid(historyDataGrid, value);
        }

        private void HistoryOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel == null)
                return;

            // Only the first added row counts, and a row already equal to SelectedItem is ignored,
            // so selecting it again in code does not reopen the document.
            if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] as HistoryItem != ViewModel.SelectedItem)
            {
                // Queued with BeginInvoke so the document loads after the current selection-change
                // event has finished.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    ChangeDocument(e.AddedItems[0] as HistoryItem);
                }));
            }
        }

        private void ChangeDocument(HistoryItem historyItem)
        {
            ViewModel.OnSelectionChanged(historyItem);
            ViewModel.ShowSelectedDocument();
        }

        public void Unsubscribe()
        {
            Dispatcher.ShutdownStarted -= OnDispatcherShutdownStarted;
        }
    }
}
