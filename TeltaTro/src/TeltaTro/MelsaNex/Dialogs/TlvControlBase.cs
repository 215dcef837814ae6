/*
 * Provides an abstract WPF user control for listing table definitions, plus two value converters
 * its bindings use. The base class owns a view-info object (whose table collection it exposes) and
 * a selected-items set. It forwards help requests, sort-preference saving and DPI queries to an
 * ITlvController, and leaves selection, button, grouping and sort-definition details to
 * subclasses. A static flag shared by every instance marks a drag started from any of these
 * controls, and while it is set, drag-enter and drag-over events are marked handled. Per-type
 * filter handlers accept only items of one table type, and the converters map a read-only flag to
 * a lock icon and compute item widths.
 */
using TeltaTro.Engine;
using TeltaTro.Styles;
using TeltaTro.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using mibase;

namespace TeltaTro.MelsaNex.Dialogs
{
    public abstract class TlvControlBase : UserControl, INotifyPropertyChanged, ITlvView
    {
        /// <summary>
        /// This class is the base class for the Regular and StdInt flavors of the Tlw
        /// </summary>
        protected TlvViewInfo m_TlvViewInfo;
        /// <summary>
        /// Backing field for SortingType; the property setter stores the new value here before the
        /// subclass rebuilds its sort definitions.
        /// </summary>
        protected enSortingType m_SortingType;
        /// <summary>
        /// Only the SortingType setter checks this for null; F1 handling, the help button and the
        /// DPI calculation call it directly, so it must be assigned before any of those run.
        /// </summary>
        protected TeltaTro.MelsaNex.Controllers.ITlvController m_controller;


        /// <summary>
        /// A negative value means not computed yet; the scale factor getters call
        /// CalculateDPIScaleFactors while the stored value is below zero.
        /// </summary>
        protected double m_hScaleFactor = -1;
        protected double m_vScaleFactor = -1;

        /// <summary>
        /// Static, so one flag is shared by every instance of every subclass: a drag started in one
        /// control makes DraggedFromTlvControl return true in all of them until EndDragDrop is
        /// called.
        /// </summary>
        protected static bool m_bDragUnderProgress = false;

        // Create two bitmaps, one on and off.
        protected BitmapImage m_BitmapGroupByType = new BitmapImage();
        protected BitmapImage m_BitmapUngroupByType = new BitmapImage();

        /// <summary>
        /// Static caches filled on first read of BitmapMIManagerOn/Off, so all controls share one
        /// image object per state.
        /// </summary>
        protected static BitmapImage st_BitmapMIManagerOn = null;
        protected static BitmapImage st_BitmapMIManagerOff = null;

        #region public BitmapImage BitmapMIManagerOn/Off 
        /// <summary>
        /// Bitmap image property for on toggle of support management for TLW.
        /// </summary>
        public static BitmapImage BitmapMIManagerOn
        {
            get
            {
                // The image is built only on the first read, so the NewUx setting at that moment
                // fixes which file is used for the rest of the process.
                if (st_BitmapMIManagerOn == null)
                {
                    st_BitmapMIManagerOn = new BitmapImage();
                    // UriSource must be set between BeginInit and EndInit; EndInit is where the
                    // image is actually set up from the URI.
                    st_BitmapMIManagerOn.BeginInit();
                    if (!RunTimeConditionalCodeInfo.NewUx)
                    {
                        st_BitmapMIManagerOn.UriSource = new System.Uri("images/TLW_MIManager_On.png", System.UriKind.Relative);
                    }
                    else
                    {
                        st_BitmapMIManagerOn.UriSource = new System.Uri("images/managedTable_16x16.png", System.UriKind.Relative);
                    }
                    st_BitmapMIManagerOn.EndInit();
                }
                return st_BitmapMIManagerOn;
            }
        }//BitmapMIManagerOn

        /// <summary>
        /// Bitmap image property for off toggle of support management for TLW.
        /// </summary>
        public static BitmapImage BitmapMIManagerOff
        {
            get
            {
                // Same lazy pattern as BitmapMIManagerOn: built once, and the NewUx value at first
                // read decides the file.
                if (st_BitmapMIManagerOff == null)
                {
                    st_BitmapMIManagerOff = new BitmapImage();
                    st_BitmapMIManagerOff.BeginInit();
                    if (!RunTimeConditionalCodeInfo.NewUx)
                    {
                        st_BitmapMIManagerOff.UriSource = new System.Uri("images/TLW_MIManager_Off.png", System.UriKind.Relative);
                    }
                    else
                    {
                        st_BitmapMIManagerOff.UriSource = new System.Uri("images/unmanagedTable_16x16.png", System.UriKind.Relative);
                    }
                    st_BitmapMIManagerOff.EndInit();
                }
                return st_BitmapMIManagerOff;
            }
        }//BitmapMIManagerOff 
        #endregion

        #region public ObservableCollection<TlvTableDefinition> TableCollection
        public ObservableCollection<TlvTableDefinition> TableCollection
        {
            // Reads through the current view info, so after ViewInfo is replaced this returns the
            // new object's collection, and a null ViewInfo makes this getter throw.
            get { return m_TlvViewInfo.TableCollection; }
        }//TableCollection
        #endregion


        #region public TlvController
        public TeltaTro.MelsaNex.Controllers.ITlvController TlvController
        {
            get { return m_controller; }
            set { m_controller = value; }
        }
        #endregion

        #region public ViewInfo
        public TlvViewInfo ViewInfo
        {
            get { return m_TlvViewInfo; }
            // Assigning here raises no PropertyChanged, so bindings already attached to
            // TableCollection do not learn about the swap.
            set { m_TlvViewInfo = value; }
        }
        #endregion


        #region public tlvSelectedItems
        protected TlvSelectedItems m_TlvSelectedItems;

        public TlvSelectedItems tlvSelectedItems
        {
            get { return m_TlvSelectedItems; }
        }
        #endregion



        #region public SelectionType
        public enSelectionType SelectionType
        {
            // Delegates to the selected-items object created in the constructor.
            get { return m_TlvSelectedItems.SelectionType; }
        }//SelectionType
        #endregion

        #region public IEnumerable<TlvTableDefinition> SelectionCollection
        public abstract List<TlvTableDefinition> SelectionCollection { get; }
        #endregion

        #region public void SetSelectedItem(TlvTableDefinition tableDef)
        public void SetSelectedItem(TlvTableDefinition tableDef)
        {
            // A null definition is ignored silently rather than added.
            if (tableDef != null)
            {
                m_TlvSelectedItems.Add(tableDef);
            }
        }//SetSelectedItem
        #endregion

        #region public virtual TableType bits
        /// <summary>
        /// Plain virtual auto-properties with no value set in this class, so each starts as null
        /// unless a subclass or caller assigns it.
        /// </summary>
        public virtual string TableTypeTILE_SERVER { get; set; }
        public virtual string TableTypeNATIVE { get; set; }
        public virtual string TableTypeRASTER { get; set; }
        public virtual string TableTypeGRID { get; set; }
        public virtual string TableTypeSEAMLESS { get; set; }
        public virtual string TableTypeQUERIES { get; set; }
        public virtual string TableTypeWFS { get; set; }
        public virtual string TableTypeWMS { get; set; }
        public virtual string TableTypeVIEWS { get; set; }
        public virtual string TableTypeLINKED { get; set; }
        public virtual string TableTypeSHAPE { get; set; }
        public virtual string TableTypeDBMS { get; set; }
        public virtual string TableTypeFME { get; set; }
        public virtual string TableTypeGPKG { get; set; }
        public virtual string TableTypeOGR { get; set; }
        #endregion

        #region public virtual TableTreeView
        public virtual TlvTreeView TableTreeView { get; set; }
        #endregion


        #region public abstract bool ShowButtons { get; set; }
        public abstract bool ShowButtons { get; set; }
        #endregion
        #region public abstract bool IsGroupByTypeChecked{ get; set; }
        public abstract bool IsGroupByTypeChecked { get; set; }
        #endregion
        #region public virtual enSortingType SortingType{ get; set; }
        virtual public enSortingType SortingType
        {
            get { return m_SortingType; }
            set
            {
                // The field is written first so subclass overrides that read m_SortingType while
                // rebuilding see the new value.
                m_SortingType = value;

                // Clearing before adding keeps definitions from piling up; assigning the same
                // value again still rebuilds them and saves the preference.
                this.ClearAllSortingDefinitions();
                this.AddSortingDefinitions();

                //Save sorting preference
                if (m_controller != null)
                {//If we reach here, the user has explicitly chosen a sorting type
                    //Therefore save the preference
                    m_controller.SaveSortPreference();
                }
            }
        }//SortingType
        #endregion

        protected abstract void ClearAllSortingDefinitions();
        protected abstract void AddSortingDefinitions();


        #region Construction/Intialization
        protected SortDescription m_SortDescription;
        protected TlvControlBase()
        {
            // Both helpers are created here, so TableCollection, SelectionType and SetSelectedItem
            // work as soon as the constructor finishes.
            m_TlvViewInfo = new TlvViewInfo();
            m_TlvSelectedItems = new TlvSelectedItems();

            // KeyUp bubbles, so an F1 released on any child element reaches this handler unless a
            // child marked it handled first.
            KeyUp += new KeyEventHandler(TlvControl_KeyUp);

            // set default property values for IsLibrary.. property.
            IsLibraryServiceEnabled = false;
        }

        private void TlvControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Only F1 is acted on; marking it handled stops the key event from bubbling further,
            // so ancestors do not also respond to it.
            if (e.Key == Key.F1)
            {
                this.m_controller.ShowHelp();
                e.Handled = true;
            }
        }

        protected abstract void tbTableSearch_TextChanged(object sender, TextChangedEventArgs e);
        protected abstract void btnCloseSearch_Click(object sender, RoutedEventArgs e);
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is given; copying
        /// the delegate to a local first keeps it from turning null between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Drag Drop Support

        /// <summary>
        /// Registered with a default of false; the constructor's assignment sets a local value on
        /// each instance.
        /// </summary>
        protected static readonly DependencyProperty IsLibraryServiceEnabledProperty =
            DependencyProperty.Register("IsLibraryServiceEnabled", typeof(bool), typeof(TlvControlBase), new PropertyMetadata(false));

        public bool IsLibraryServiceEnabled
        {
            get { return (bool)GetValue(IsLibraryServiceEnabledProperty); }
            set { SetValue(IsLibraryServiceEnabledProperty, value); }
        }
        #region DraggedFromTlvControl, StartDragDrop and EndDragDrop

        /// <summary>
        /// Wheter the Drag is under progress or not. This is set to true when you call StartDragDrop and is set to false
        /// when you call EndDragDrop
        /// </summary>
        /// <returns></returns>
        public bool DraggedFromTlvControl()
        {
            // Reads the shared static flag, not per-instance state.
            return m_bDragUnderProgress;
        }//DraggedFromTlvControl

        /// <summary>
        /// Start Drag and Drop
        /// </summary>
        public void StartDragDrop()
        {
            m_bDragUnderProgress = true;
        }//StartDragDrop

        /// <summary>
        /// End Drag Drop
        /// </summary>
        public void EndDragDrop()
        {
            m_bDragUnderProgress = false;
        }//EndDragDrop



        /// <summary>
        /// Runs on the drag source; the comparisons are exact, so combined effects such as Copy
        /// together with Move fall through and keep WPF's default cursors, and the base handler
        /// runs in every case.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            if (e.Effects == DragDropEffects.Copy)
            {
                Mouse.SetCursor(InputUtility.DragCopyCursor);
                e.UseDefaultCursors = false;
                e.Handled = true;
            }
            else if (e.Effects == DragDropEffects.None)
            {
                Mouse.SetCursor(InputUtility.DragNoneCursor);
                e.UseDefaultCursors = false;
                e.Handled = true;
            }
            base.OnGiveFeedback(e);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // Effects are reset to None before the base call, so the drop is rejected unless later
            // handling changes it; marking the event handled when the drag began in a table-list
            // control stops later handlers on the route from changing that.
            e.Effects = DragDropEffects.None;
            base.OnDragEnter(e);
            if (DraggedFromTlvControl())
            {
                e.Handled = true;
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Same rule as OnDragEnter, applied on every move over the control, so the None effect
            // holds for the whole time the drag is inside.
            e.Effects = DragDropEffects.None;
            base.OnDragOver(e);
            if (DraggedFromTlvControl())
            {
                e.Handled = true;
            }
        }

        #endregion
        #endregion

        #region Helper Methods
        /// <summary>
        /// Use this to determine what scale your elements are currently
        /// being scaled by.  For example an element sized to 16x16 is current
        /// sized on the screen according to this scale factor.  NOTE: use 
        /// only after the control has loaded.
        /// </summary>
        public double HorizontalScaleFactor
        {
            get
            {
                // Computed lazily through the controller, which needs the control to be in a
                // visual tree; if the controller leaves a negative value, the calculation is
                // repeated on every read.
                if (m_hScaleFactor < 0)
                {
                    CalculateDPIScaleFactors();
                }
                return m_hScaleFactor;
            }
        }
        /// <summary>
        /// Use this to determine what scale your elements are currently
        /// being scaled by.  For example an element sized to 16x16 is current
        /// sized on the screen according to this scale factor.  NOTE: use 
        /// only after the control has loaded.
        /// </summary>
        public double VerticalScaleFactor
        {
            get
            {
                // Shares the calculation with HorizontalScaleFactor, so whichever getter runs
                // first fills both fields.
                if (m_vScaleFactor < 0)
                {
                    CalculateDPIScaleFactors();
                }
                return m_vScaleFactor;
            }
        }

        /// <summary>
        /// Given the view that this scale factor is desire for, it returns
        /// the current scale factor.  NOTE: use only after the control has
        /// loaded.
        /// </summary>
        protected void CalculateDPIScaleFactors()
        {
            // Given this element, find the DPI settings.  Example: if old settings
            // were 96x96 and new settings 120x120, then hScaleFactor and
            // vScaleFactor = 1.25, because .96*1.25 = 120, .96*1.25 = 120.
            m_controller.GetDpiScaleFactors(this, ref m_hScaleFactor, ref m_vScaleFactor);

        }
        #endregion

        #region Filtering

        /// <summary>
        /// Filter handler for a CollectionViewSource: an item that is not a TlvTableDefinition
        /// leaves Accepted at its default of true, so only table definitions of another type are
        /// hidden.
        /// </summary>
        protected void Filter_TAB_TYPE_NATIVE(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_NATIVE);
        }
        /// <summary>
        /// Each of these handlers follows the same pattern, accepting a definition only when its
        /// Type equals the one enum value in its name.
        /// </summary>
        protected void Filter_TAB_TYPE_RASTER(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_RASTER);
        }
        protected void Filter_TAB_TYPE_GRID(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_GRID);
        }
        protected void Filter_TAB_TYPE_SEAMLESS(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_SEAMLESS);
        }
        protected void Filter_TAB_TYPE_QUERIES(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_QUERIES);
        }
        protected void Filter_TAB_TYPE_WFS(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_WFS);
        }
        protected void Filter_TAB_TYPE_WMS(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_WMS);
        }
        protected void Filter_TAB_TYPE_VIEWS(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_VIEWS);
        }
        protected void Filter_TAB_TYPE_LINKED(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_LINKED);
        }
        protected void Filter_TAB_TYPE_SHAPE(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_SHAPE);
        }
        protected void Filter_TAB_TYPE_DBMS(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_DBMS);
        }
        protected void Filter_TAB_TYPE_FME(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_FME);
        }
        /// <summary>
        /// Same pattern for tile-server tables; every handler tests one exact value, so a view that
        /// should show several types needs its own combined filter.
        /// </summary>
        protected void Filter_TAB_TYPE_TILE_SERVER(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_TILE_SERVER);
        }

        protected void Filter_TAB_TYPE_GPKG(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_GPKG);
        }

        protected void Filter_TAB_TYPE_OGR(object sender, FilterEventArgs e)
        {
            TlvTableDefinition td = e.Item as TlvTableDefinition;
            if (td != null)
                e.Accepted = (td.Type == enTableType.TL_TAB_TYPE_OGR);
        }

        #endregion

        #region OnMouseLeftButtonHelpClicked
        /// <summary>
        /// Does the same as pressing F1 in the control: both forward to the controller's ShowHelp.
        /// </summary>
        protected void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            m_controller.ShowHelp();
        }
        #endregion

        #region On MouseEnter from ListView

        protected void ucTlvControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }//TlvControlBase


    /// <summary>
    /// One-way converter from a read-only flag to a lock image: System.Convert.ToBoolean turns null
    /// into false and parses "True" or "False" strings, so a null or false value yields null and no
    /// icon is shown.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(BitmapImage))]
    public class ReadOnlyTableToLockIconConverter : IValueConverter
    {
        protected static BitmapImage st_BitmapReadOnly;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (System.Convert.ToBoolean(value) == true)
            {
                // A new image is built on every true conversion; the static field is overwritten
                // each time and only holds the most recent one.
                st_BitmapReadOnly = new BitmapImage();
                st_BitmapReadOnly.BeginInit();
                // A pack URI into the referenced style-resources assembly, so the image loads from
                // that assembly no matter where the control is hosted.
                st_BitmapReadOnly.UriSource = new System.Uri("pack://application:,,,/TeltaTro.StyleResources;component/Images/Table/readonly.png");
                st_BitmapReadOnly.EndInit();
                return st_BitmapReadOnly;
            }
            else
                return null;
        }//Convert

        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }//ReadOnlyTableToLockIconConverter

    /// <summary>
    /// Multi-binding converter whose array must be ordered as: [0] a flag, [1] an available width,
    /// [2] the item text, [3] the vertical scrollbar's Visibility, with the binding parameter
    /// giving a width to subtract.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class TreeViewItemAndListViewItemWidthConverter : IMultiValueConverter
    {
        /// <summary>
        /// Static and shared by all conversions; since TextBlock is tied to the thread that created
        /// it, conversions must run on that same UI thread.
        /// </summary>
        protected static TextBlock st_TextBlock;
        protected static Size st_Size;

        /// <summary>
        /// The 250 by 50 size is the measuring constraint, so text widths returned by the measuring
        /// branch never exceed 250.
        /// </summary>
        static TreeViewItemAndListViewItemWidthConverter()
        {
            st_TextBlock = new TextBlock();
            st_Size.Height = 50;
            st_Size.Width = 250;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // When the flag is true, the width comes from the available space; when it is false,
            // it comes from the measured text.
            if (System.Convert.ToBoolean(values[0]))
            {
                // Example: an available width of 300 and a parameter of 20 give 280, and with the
                // scrollbar visible and a scrollbar width of 17 the result is 263.
                double availableWidth = System.Convert.ToDouble(values[1]);
                availableWidth -= System.Convert.ToDouble(parameter);
                // values[3] is unboxed directly, so it must be a boxed Visibility; any other
                // object makes this cast throw.
                if ((Visibility)values[3]==Visibility.Visible)
                {
                    availableWidth -= SystemParameters.VerticalScrollBarWidth;
                }
                return availableWidth;
            }
            else
            {
                // Reuses the one TextBlock, replacing its text on each call; the result is its
                // desired width under the 250-wide constraint, so longer text is reported as 250.
                st_TextBlock.Text = System.Convert.ToString(values[2]);
                st_TextBlock.Measure(st_Size);
                return st_TextBlock.DesiredSize.Width;
            }
        }//Convert

        /// <summary>
        /// Converting back is not supported and throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }//TreeViewItemAndListViewItemWidthConverter
}//namespace
