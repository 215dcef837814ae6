namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// A layer with labels, as the label priority list shows it (through ToString). The host knows
    /// each item by reference when the list comes back in its new order.
    /// </summary>
    public class LabeledLayer
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
