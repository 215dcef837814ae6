using System.Windows;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// This is a Ellis definition class and for legacy reason
	/// </summary>
	public class EllisTableDef
	{
		/// <summary>
		/// Gets or sets read only
		/// </summary>
		public bool? ReadOnly { get; set; }
		/// <summary>
		/// Gets or sets TabFile
		/// </summary>
		public string TabFile { get; set; }
		/// <summary>
		/// Gets or sets Dataset path
		/// </summary>
		public string DatasetPath { get; set; }
		/// <summary>
		/// Gets or sets style
		/// </summary>
		public string Style { get; set; }
		/// <summary>
		/// Gets or sets owner name
		/// </summary>
		public string OwnerName { get; set; }

		/// <summary>
		/// Gets or sets table name
		/// </summary>
		public string TableName { get; set; }
	}
}
