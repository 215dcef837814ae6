/*
 * Holds one hotlink's settings (expression, alias, relative and enabled flags, and mode) as view
 * properties that the base container creates in the constructor. Clone builds a fresh instance,
 * copies the values into it through Merge, then calls Reset on the copy. Merge copies only each
 * property's Value, so the copy keeps its own property objects. Dispose drops the property
 * references once, guarded by a flag, and then hands off to the base class.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    public class HotlinkDefinition : Collections.PropertyContainer
    {
        private bool _disposed;

        public ViewProperty<bool> Relative { get; set; }

        public ViewProperty<bool> Enabled { get; set; }

        public ViewProperty<HotlinkMode> Mode { get; set; }

        public ViewProperty<string> Expression { get; set; }

        public ViewProperty<string> Alias { get; set; }

        /// <summary>
        /// Merge and Clone do not copy Index, so a clone starts with Index 0 whatever the source
        /// holds.
        /// </summary>
        public int Index { get; set; }

        public HotlinkDefinition()
        {
            Expression = CreateViewProperty<string>();
            Alias = CreateViewProperty<string>();
            Relative = CreateViewProperty<bool>();
            Enabled = CreateViewProperty<bool>();
            Mode = CreateViewProperty<HotlinkMode>();
        }

        public object Clone()
        {
            CheckDispose();
            var objClone = new HotlinkDefinition();
            // Merge runs before Reset, so Reset acts on a copy that already holds the source
            // values.
            objClone.Merge(this);
            objClone.Reset();
            return objClone;
        }

        public void Merge(HotlinkDefinition hotlinkDefinition)
        {
            CheckDispose();

            Expression.Value = hotlinkDefinition.Expression.Value;
            Alias.Value = hotlinkDefinition.Alias.Value;
            Relative.Value = hotlinkDefinition.Relative.Value;
            Enabled.Value = hotlinkDefinition.Enabled.Value;
            Mode.Value = hotlinkDefinition.Mode.Value;
        }

        protected override void Dispose(bool disposing)
        {
            // Because of this flag, a second Dispose call returns here without reaching the base
            // Dispose.
            if (_disposed) return;

            try
            {
                if (disposing)
                {
                    Expression = null;
                    Alias = null;
                    Relative = null;
                    Enabled = null;
                    Mode = null;
                }

                _disposed = true;
            }
            finally
            {
                // Base class cleanup after your own, so that base class can pre-empt your actions.
                base.Dispose(disposing);
            }
        }
    }
}
