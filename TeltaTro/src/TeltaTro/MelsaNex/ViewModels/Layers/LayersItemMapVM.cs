using System.Windows;
using System.Windows.Data;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Top row of the layer tree: one map window, named by its title, with its layers as
    /// children.
    /// </summary>
    public class LayersItemMapVM : LayersItemVM
    {
        private Binding _nameBinding;

        public LayersItemMapVM(MapDefinition mapDefinition, ILcView lcView)
            : base(lcView)
        {
            MapDefinition = mapDefinition;
            _nameBinding = new Binding()
            {
                Path = new PropertyPath("MapDefinition.Title.Value"),
                Source = this
            };
        }

        public MapDefinition MapDefinition { get; private set; }

        #region LayersItemVM Overrides

        /// <summary>
        /// Maps are renamed through the controller; they have no friendly name.
        /// </summary>
        public override bool AllowsRenaming => true;

        public override bool HasFriendlyName => false;

        public override bool SupportsFriendlyName => false;

        public override bool IsExpanded
        {
            get { return MapDefinition != null && MapDefinition.IsExpanded; }
            set
            {
                if (MapDefinition != null)
                {
                    MapDefinition.IsExpanded = value;
                }
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public override ItemId ItemId => MapDefinition == null ? null : new ItemId(MapDefinition.Id);

        public override string IdString => MapDefinition == null ? string.Empty : MapDefinition.Id.ToString();

        public override string Name => MapDefinition?.Title?.Value ?? string.Empty;

        public override Binding NameBinding => _nameBinding;

        public override string AutomationItemTypeTreeViewItem => "Map";

        public override string AutomationHelpTextTreeViewItem => Name;

        public override void Refresh(bool refreshThemeItems = false, bool refreshStyleSample = false)
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Quotes are doubled so the name survives inside a quoted command argument.
        /// </summary>
        public override void Rename(string name)
        {
            if (MapDefinition == null || name == null)
                return;

            LcView.LcController.RenameMap(MapDefinition.Id, TeltaTro.MelsaNex.Base.StringExtensions.DoubleUpQuotes(name).Trim());
            OnPropertyChanged(nameof(MapDefinition));
        }

        #endregion

        /// <summary>
        /// With inactive maps collapsed, only the view's active map is expanded. The other modes
        /// keep the map's own state.
        /// </summary>
        public void SetMapExpandedState(MapDisplayCriteria mapDisplayCriteria)
        {
            if (MapDefinition == null)
                return;

            if (mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps)
            {
                IsExpanded = LcView != null && MapDefinition.Id == LcView.ActiveWindowID;
            }
            else
            {
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        protected override void Dispose(bool disposing)
        {
            _nameBinding = null;
            base.Dispose(disposing);
        }
    }
}
