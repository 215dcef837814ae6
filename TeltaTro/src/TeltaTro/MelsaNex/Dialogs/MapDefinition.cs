/*
 * Describes one map in the layer control: a fixed pointer id and window id, its layers, title and
 * view flags, and its expand and selection state in the tree. Each accessor calls CheckDispose
 * from PropertyContainer before touching its field. Only LayerFilterIconVisibilityChanged raises
 * PropertyChanged; the other setters replace their fields without notice. Dispose runs its body
 * once, clearing the title and selectable-labels properties before the base dispose.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class MapDefinition : PropertyContainer, ILcItem, INotifyPropertyChanged
    {
        #region Private Member Variables

        private ViewProperty<string> _title;
        private readonly UIntPtr _id;
        private readonly int _mbWindowId;
        /// <summary>
        /// Stays UIntPtr.Zero until LayoutId is set.
        /// </summary>
        private UIntPtr _idLayout = UIntPtr.Zero;
        private readonly PropertyCollection<LayerDefinition> _layers;
        private String _pendingMB;
        /// <summary>
        /// Map nodes start expanded in the tree.
        /// </summary>
        private Boolean m_bIsExpanded = true;
        private Boolean m_bIsSelected;
        private ViewProperty<bool> _selectableLabels;
        private ViewProperty<bool> _showInLayerControl;
        private bool _layerFilterIconVisibilityChanged;

        #endregion

        #region Constructor

        public MapDefinition(UIntPtr id, int mbWindowId)
        {
            // id and window id are immutable
            _id = id;
            _mbWindowId = mbWindowId;

            // Show map in layer control by default
            _showInLayerControl = CreateViewProperty<bool>();
            _showInLayerControl.Value = true;

            // Create child layer collection
            _layers = CreatePropertyCollection<LayerDefinition>();

            // No value is assigned to the title or to the selectable labels property here.
            _title = CreateViewProperty<String>();

            _selectableLabels = CreateViewProperty<bool>();
            // Explicitly false, which is also the field's default.
            _layerFilterIconVisibilityChanged = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter replaces the whole ViewProperty object, so anything holding the old instance
        /// keeps seeing the old one, and no change notice is raised.
        /// </summary>
        public ViewProperty<String> Title
        {
            get
            {
                CheckDispose();
                return _title;
            }
            set
            {
                CheckDispose();
                _title = value;
            }
        }

        public UIntPtr Id
        {
            get
            {
                CheckDispose();
                return _id;
            }
        }

        public int MbWindowId
        {
            get
            {
                CheckDispose();
                return _mbWindowId;
            }
        }

        public UIntPtr LayoutId
        {
            get
            {
                CheckDispose();
                return _idLayout;
            }
            set
            {
                CheckDispose();
                _idLayout = value;
            }
        }

        public PropertyCollection<LayerDefinition> Layers
        {
            get
            {
                CheckDispose();
                return _layers;
            }
        }

        /// <summary>
        /// Holds pending statement text exactly as callers set it, and is null until assigned.
        /// </summary>
        public String PendingMBStatements
        {
            get
            {
                CheckDispose();
                return _pendingMB;
            }
            set
            {
                CheckDispose();
                _pendingMB = value;
            }
        }

        public Boolean IsExpanded
        {
            get
            {
                CheckDispose();
                return m_bIsExpanded;
            }
            set
            {
                CheckDispose();
                m_bIsExpanded = value;
            }
        }

        /// <summary>
        /// Selection and expansion are plain fields that raise no PropertyChanged when set.
        /// </summary>
        public Boolean IsSelected
        {
            get
            {
                CheckDispose();
                return m_bIsSelected;
            }
            set
            {
                CheckDispose();
                m_bIsSelected = value;
            }
        }

        public ViewProperty<bool> ShowInLayerControl
        {
            get
            {
                CheckDispose();
                return _showInLayerControl;
            }
            set
            {
                CheckDispose();
                _showInLayerControl = value;
            }
        }

        public ViewProperty<bool> SelectableLabels 
        {
            get
            {
                CheckDispose();
                return _selectableLabels;
            }
            set
            {
                CheckDispose();
                _selectableLabels = value;
            }
        }

        /// <summary>
        /// Each set raises PropertyChanged named LayerFilterIconVisibilityChanged, even when the
        /// value does not change.
        /// </summary>
        public bool LayerFilterIconVisibilityChanged
        {
            get
            {
                CheckDispose();
                return _layerFilterIconVisibilityChanged;
            }
            set
            {
                CheckDispose();
                _layerFilterIconVisibilityChanged = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When propertyName is omitted, CallerMemberName fills it with the calling member's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local keeps a handler removed on another thread, between
            // the check and the call, from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Base Overrides

        /// <summary>
        /// A repeat call returns before reaching base.Dispose, so through this override the base is
        /// disposed only once.
        /// </summary>
        private bool _disposed;
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The finally block runs base.Dispose even if clearing the fields throws.
            try
            {
                // Only the title and selectable labels are nulled. The layers, ShowInLayerControl
                // and the other fields are left as they are.
                _title = null;
                _selectableLabels = null;

                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
