using System;

namespace TeltaTro.MelsaNex
{
	/// <summary>
	/// MelsaNex Application class.
	/// </summary>
	public class MBApplication
	{
		/// <summary>
		/// Window Handle
		/// </summary>
		public UIntPtr Handle { get; set; }

		/// <summary>
		/// Workspace Path
		/// </summary>
		public string Path { get; set; }
    }
}
