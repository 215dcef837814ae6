#region

using System.Collections.ObjectModel;
using System.Windows;

#endregion

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Event Args passed with DesignerCanvas events
    /// </summary>
    public partial class DesignerCanvasEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Selected Designer Item on Canvas
        /// </summary>
        public ObservableCollection<ISelectable> SelectedItems { get; set; }
        public DesignerItem TargetItem { get; set; }

        // Constructor to take event type
        public DesignerCanvasEventArgs(DesignerCanvasEventType eventType)
        {
            EventType = eventType;
        }

        // Constructor which Takes event type as well as selected Designer Item
        public DesignerCanvasEventArgs(DesignerCanvasEventType eventType, ObservableCollection<ISelectable> selectedItems)
        {
            EventType = eventType;
            SelectedItems = selectedItems;
        }

        /// <summary>
        /// Event arguments for the frame changing event
        /// </summary>
        /// <param name="type">Frame change type, i.e. "Move"</param>
        /// <param name="selectedItems">A collection of selected designer items</param>
        public DesignerCanvasEventArgs(DesignerCanvasPropertyChangingType type, ObservableCollection<ISelectable> selectedItems)
        {
            // These arguments always describe a property-changing event with the selected items.
            EventType          = DesignerCanvasEventType.DesignerCanvasItemPropertyChanging;
            PropertyChangingType = type;
            SelectedItems      = selectedItems;
        }

        /// <summary>
        /// Event arguments if the designer item affected by the frame changing event is known
        /// </summary>
        /// <param name="type">Frame change type, i.e. "Move"</param>
        /// <param name="targetItem">The designer item affected by the frame change event that triggered this</param>
        public DesignerCanvasEventArgs(DesignerCanvasPropertyChangingType type, DesignerItem targetItem)
        {
            // The same property-changing event, but aimed at a single known item, so SelectedItems
            // stays null.
            EventType = DesignerCanvasEventType.DesignerCanvasItemPropertyChanging;
            PropertyChangingType = type;
            TargetItem = targetItem;
        }
    }
}
