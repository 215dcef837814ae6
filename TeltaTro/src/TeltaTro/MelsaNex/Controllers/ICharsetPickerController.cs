/*
 * Modal dialog controller contract that supplies the charset names a picker offers.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using System.Collections.Generic;

  public interface ICharsetPickerController : IModalDialogController
	{
    IEnumerable<string> GetCharsets();
	}
}
