/*
 * Controller contract for an adornment dialog: confirm, help, common controller access, and a
 * per-type creation check.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using Dialogs;
  using System;

  public interface IAdornmentController
  {
    ICommonAdornmentController GetCommonAdornmentController();

    void OnOK();

    void ShowHelp();

    Boolean CanCreateAdornment(Int16 adornmentType); 
  }
}
