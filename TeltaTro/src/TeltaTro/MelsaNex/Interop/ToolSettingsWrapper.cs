using System;

namespace TeltaTro.MelsaNex.Interop
{
	/// <summary>
	/// Wraps a native tool settings handle. The host assigns the cloner, merger and freer.
	/// </summary>
	public class ToolSettingsWrapper : FHandleWrapper
	{
		public static FHandleCloner ToolSettingsCloner { get; set; }

		public static FHandleMerger ToolSettingsMerger { get; set; }

		public static FHandleFreer ToolSettingsFreer { get; set; }

		public ToolSettingsWrapper() : base("ToolSettingsWrapper") {}

		public override object Clone()
		{
			return Clone(ToolSettingsCloner, new ToolSettingsWrapper());
		}

		public void Merge(ToolSettingsWrapper source)
		{
			Merge(ToolSettingsMerger, source);
		}

		public override void Free(UIntPtr handle)
		{
			Free(ToolSettingsFreer, handle);
		}
	}
}
