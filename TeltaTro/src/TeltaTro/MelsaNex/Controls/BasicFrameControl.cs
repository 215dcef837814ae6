using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// WPF implementation of the layout frame to be placed on the layout canvases
    /// </summary>
    public class BasicFrameControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed when the instance is created, in 36-character hyphenated "D" form, and never
        /// changes.
        /// </summary>
        public string UniqueFrameId { get; } = Guid.NewGuid().ToString("D");
        public int NormalZIndex { get; set; }

        private bool _canRemoveContent = true;
        /// <summary>
        /// Ref to the containing DesignItem, as needed for this control. Some controls do not need a DesignItem parent
        /// </summary>
        private DesignerItem _hostingDesignerItem;

        public virtual void Resize(double width, double height)
        {
        }

        /// <summary>
        /// Ref to the containing DesignItemContainer
        /// </summary>     
        public DesignerItem HostingDesignerItem
        {
            get { return _hostingDesignerItem; }
            set
            {
                // Null is ignored, so once a host is set it cannot be cleared through this
                // property.
                if (value != null)
                {
                    _hostingDesignerItem = value;
                }
            }
        }

        /// <summary>
        /// Tell if the content of the frame is "removable".
        /// </summary>
        public virtual bool CanRemoveContent
        {
            get { return _canRemoveContent; }
            set { _canRemoveContent = value; }
        }

        /// <summary>
        /// Called when the content of the frame has been removed or deleted.
        /// </summary>
        public virtual void NotifyContentRemoved()
        {
        }

        /// <summary>
        /// Empty the content of the frame. Also call the NotifyContentRemoved method
        /// <returns>true if the content has been removed</returns>
        /// </summary>
        public virtual bool ClearContent()
        {
            // The base frame has nothing to clear. It returns false and does not call
            // NotifyContentRemoved.
            return false;
        }

        /// <summary>
        /// True if the frame can be rotated by the user.
        /// </summary>
        public virtual bool CanRotate
        {
            get
            {
                // Base frames cannot rotate; subclasses that override this also pick the axis
                // through RotationAxis.
                return false;
            }
        }

        /// <summary>
        /// Determines the axis to be used for the rotate transform.
        /// </summary>
        public virtual RotationAxisType RotationAxis
        {
            get
            {
                return RotationAxisType.Center;
            }
        }

        /// <summary>
        /// Get the MapBasic string that creates the frame visible field of the container.
        /// </summary>
        /// <param name="layoutFrameProperties">LayoutFrameProperties of the Frame.</param>
        /// <returns>the MapBasic string that create that frame</returns>
        public virtual string GetMbString(LayoutFrameProperties layoutFrameProperties)
        {
            // The base frame adds no text to the saved output.
            return string.Empty;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        public BasicFrameControl()
        {
        }

        /// <summary>
        /// Notification of a preview left mouse button down on the hosting frame control.
        /// Sub classes can handle this event to process special needs
        /// </summary>
        public virtual void OnFrameControlPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        public virtual void OnFrameControlPreviewMouseWheel(MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Allows customizing how the workspace version flag is set for a container
        /// </summary>
        /// <param name="layoutFrameProperties"></param>
        public virtual void UpdateWorkspaceVersion(LayoutFrameProperties layoutFrameProperties)
        {
            // The base resets to Default. The WorkspaceVersion setter only raises the version, so
            // this is how a frame lowers it again. A null argument is ignored.
            layoutFrameProperties?.ResetWorkspaceVersion();
        }

        /// <summary>
        /// Refresh the concrete frame's rendering
        /// </summary>
        /// <returns>True if the frame was refreshed, false if it wasn't</returns>
        public virtual bool Refresh()
        {
            // The base frame has nothing to redraw, so it reports success.
            return true;
        }

        /// <summary>
        /// Validate if undo/redo can be performed
        /// </summary>
        /// <returns></returns>
        public virtual bool CanPerformUndoRedo()
        {
            // False matches the base PerformUndo and PerformRedo, which do nothing.
            return false;
        }

        /// <summary>
        /// Method to perform an action to undo the last change
        /// </summary>
        public virtual void PerformUndo()
        {
        }

        /// <summary>
        /// Method to perform an action to redo the last undone change
        /// </summary>
        public virtual void PerformRedo()
        {
        }

        /// <summary>
        /// If this frame is empty.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>
        /// Override to handle property changed events.
        /// </summary>
        public virtual void OnEnhancedRenderingChanged()
        {
        }
    }
}
