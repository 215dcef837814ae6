/*
 * Modal dialog controller contract that lists labeled layers, in draw order on request, and
 * reports custom layer ordering.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using Dialogs;
  using System.Collections.Generic;

  public interface ILabelPriorityController  : IModalDialogController
	{
    void OnOK();

    List<LabeledLayer> GetLabeledLayers(bool bReturnInDrawOrder);

    bool IsCustomLayerOrder();

    bool InvokeView();

    void ShowHelp();
  }
}
