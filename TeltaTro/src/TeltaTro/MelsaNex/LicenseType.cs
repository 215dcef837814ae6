/*
 * Lists license kinds as bit values; group members combine base bits, so membership can be tested
 * with a bitwise AND.
 */
namespace TeltaTro.MelsaNex
{
  using System.CodeDom.Compiler;

	public enum LicenseType
	{
		Unknown = 0,
		Oem = 1,
		Evaluation = 2,
		Courtesy = 4,
		Hybrid = 8,
		Concurrent = 16,
		Activatable = 32,
		Permanent = 64,
		Duration = 128,
		Borrowed = 256,
		Emergency = 512,
		Runtime = 1024,
		Distributed = 2048,
		Server = Activatable | Concurrent | Hybrid,
		Temporary = Emergency | Courtesy | Evaluation | Oem,
		Local = Permanent | Duration,
		/// <summary>
		/// Covers every base bit except Hybrid, Concurrent, Activatable and Runtime.
		/// </summary>
		NodeLocked = ServerOriginated | Temporary | Local,
		SingleUse = Courtesy | Evaluation,
		Reloadable = Emergency | Oem,
		ServerOriginated = Distributed | Borrowed
	}
}
