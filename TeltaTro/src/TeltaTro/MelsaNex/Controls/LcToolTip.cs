/*
 * A tooltip content panel that stacks a title line over an optional indented, italic description.
 * It also holds the shared localized strings that the layer tooltip converters build their text
 * from. Every constructor goes through Init, which builds the child TextBlocks and records the
 * texts in ToolTipName and ToolTipDescription so they can be read later. StateString maps a flag
 * to the on/off text that is appended to option titles.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeltaTro.MelsaNex.Controls
{
    public class LcToolTip : StackPanel
    {
        public static readonly string AutoLabels = landetia.Properties.Resources.LC_Tooltip_AutoLabels;

        public static readonly string Editable = landetia.Properties.Resources.LC_Tooltip_Editable;

        public static readonly string LabelsOutOfZoomTooltip = landetia.Properties.Resources.LC_Tooltip_LabelsOutOfZoom;

        /// <summary>
        /// Unlike most of these strings, this one and the next two are not readonly and can be
        /// reassigned. BuildZoomRangeString falls back to its own format if ZoomRangeFormatTooltip
        /// is null.
        /// </summary>
        public static string LayerOutOfZoomTooltip = landetia.Properties.Resources.LC_Tooltip_LayerOutOfZoom;

        public static string LayerVisExprHiddenTooltip = landetia.Properties.Resources.LC_Tooltip_LayerVisExprHidden;

        public static string ZoomRangeFormatTooltip = landetia.Properties.Resources.LC_Tooltip_ZoomRangeFormat;

        public static readonly string PropOff = landetia.Properties.Resources.LC_Tooltip_PropertyStateOff;

        public static readonly string PropOn = landetia.Properties.Resources.LC_Tooltip_PropertyStateOn;

        public static readonly string Selectable = landetia.Properties.Resources.LC_Tooltip_Selectable;

        public static readonly string Filter = landetia.Properties.Resources.LC_Tooltip_Filter;

        public static readonly string SelectableLabels = landetia.Properties.Resources.LC_Tooltip_SelectableLabels;

        public static readonly string StyleOverride = landetia.Properties.Resources.LC_Tooltip_StyleOverride;

        public static readonly string Visible = landetia.Properties.Resources.LC_Tooltip_Visible;

        public static readonly string ZoomLayeredLabelOverrideTooltip = landetia.Properties.Resources.LC_Tooltip_ZoomLayeredLabelOverride;

        public static readonly string ZoomLayeredStyleOverrideTooltip = landetia.Properties.Resources.LC_Tooltip_ZoomLayeredStyleOverride;

        public static readonly string ToolTipDisabledTextLicensing = landetia.Properties.Resources.ToolTip_DisabledText_Licensing;

        /// <summary>
        /// Each field holds a TextBlock created in Init. The description field stays null when no
        /// description was given.
        /// </summary>
        protected TextBlock m_labelName;

        protected TextBlock m_labelDescription;

        public string ToolTipName { get; private set; }

        public string ToolTipDescription { get; private set; }

        /// <summary>
        /// The parameterless form uses a single space as the title and adds no description.
        /// </summary>
        public LcToolTip()
        {
            Init(" ", null);
        }

        public LcToolTip(string s)
        {
            Init(s, null);
        }

        public LcToolTip(string name, string description)
        {
            Init(name, description);
        }

        /// <summary>
        /// Each call appends new TextBlocks to Children, so a second call adds another title
        /// instead of replacing the first.
        /// </summary>
        protected void Init(string name, string description)
        {
            var padding = new Thickness(4, 1, 4, 1);

            m_labelName = new TextBlock
            {
                Text = name,
                Padding = padding
            };

            ToolTipName = name;

            this.Orientation = Orientation.Vertical;
            this.Children.Add(m_labelName);

            // A null description adds no second line and leaves ToolTipDescription null. An empty
            // string still adds an empty italic line.
            if (description != null)
            {
                m_labelDescription = new TextBlock
                {
                    Text = description,
                    Padding = padding,
                    FontStyle = FontStyles.Italic,
                    Margin = new Thickness(10, 0, 0, 0)
                };

                this.Children.Add(m_labelDescription);
                ToolTipDescription = description;
            }
        }

        /// <summary>
        /// For example, StateString(true) returns the PropOn text and StateString(false) returns
        /// the PropOff text.
        /// </summary>
        public static string StateString(bool state)
        {
            return state ? PropOn : PropOff;
        }
    }
}
