// Stand-in for the host's layer control options controller (ILcOptionsController). It hands in
// an LcOptionsInfo with plain values; the dialog writes the user's choices into that object.
using System;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public class StubLcOptionsController : ILcOptionsController
    {
        private readonly LcOptionsInfo _info = new LcOptionsInfo();

        public StubLcOptionsController()
        {
            _info.ConfirmLayerRemoval.Value = true;
            _info.ShowToolTips.Value = true;
            _info.ShowLayerTypeIcons.Value = true;
            _info.ShowFriendlyNames.Value = false;
            _info.ReadFriendlyNameFromTabFile.Value = false;
            _info.CollapseInactiveMaps.Value = false;
            _info.HideInactiveMaps.Value = false;
        }

        public int HelpCount { get; private set; }

        public LcOptionsInfo GetOptionsInfo() => _info;

        public void ShowHelp()
        {
            HelpCount++;
            Console.WriteLine("ShowHelp");
        }

        public bool InvokeView(IntPtr hWndParent) => throw new NotSupportedException();
    }
}
