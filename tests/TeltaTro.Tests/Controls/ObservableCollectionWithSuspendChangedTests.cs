/*
 * Checks ObservableCollectionWithSuspendChanged's event flow. Outside a suspension, each change
 * raises its own event. While SuspendSelectionChanged is true, changes take effect at once but
 * their events are held back. Clearing the flag raises a single Reset, and only when something
 * changed in between.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using TeltaTro.MelsaNex.Controls;
using Xunit;

namespace TeltaTro.Tests.Controls
{
    // DesignerCanvas.SelectedItems: while the selection is suspended, a batch of changes reaches the
    // host as one Reset.
    public class ObservableCollectionWithSuspendChangedTests
    {
        [Fact]
        public void ASuspendedBatchRaisesOneResetWhenResumed()
        {
            var items = new ObservableCollectionWithSuspendChanged<string>();
            var raised = new List<string>();
            // Recording the action names lets each step assert the exact sequence of events, not
            // just how many there were.
            items.CollectionChanged += (s, e) => raised.Add(e.Action.ToString());

            items.Add("a");
            Assert.Equal(new[] { "Add" }, raised);

            // Cleared so the assertions below see only what the suspended batch raises.
            raised.Clear();
            items.SuspendSelectionChanged = true;
            items.Add("b");
            items.Remove("a");
            items.Add("c");
            Assert.Empty(raised);

            items.SuspendSelectionChanged = false;
            // One Reset stands for all three changes, which were already applied during the
            // suspension, so a handler learns what changed only by rereading the collection.
            Assert.Equal(new[] { "Reset" }, raised);
            Assert.Equal(new[] { "b", "c" }, items);
        }

        [Fact]
        public void ASuspensionWithoutChangesRaisesNothing()
        {
            var items = new ObservableCollectionWithSuspendChanged<string> { "a" };
            var raised = 0;
            items.CollectionChanged += (s, e) => raised++;

            items.SuspendSelectionChanged = true;
            // Resuming with nothing changed raises no Reset, and clearing the flag again when it
            // is already off raises nothing either.
            items.SuspendSelectionChanged = false;
            items.SuspendSelectionChanged = false;

            Assert.Equal(0, raised);
        }
    }
}
