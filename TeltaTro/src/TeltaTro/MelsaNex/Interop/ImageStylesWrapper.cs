using System;

namespace TeltaTro.MelsaNex.Interop
{
	/// <summary>
	/// Wraps a native image styles handle. The host assigns the cloner, merger and freer.
	/// </summary>
	public class ImageStylesWrapper : FHandleWrapper
	{
		public static FHandleCloner ImageStylesCloner { get; set; }

		public static FHandleMerger ImageStylesMerger { get; set; }

		public static FHandleFreer ImageStylesFreer { get; set; }

		public ImageStylesWrapper() : base("ImageStylesWrapper") {}

		public override object Clone()
		{
			return Clone(ImageStylesCloner, new ImageStylesWrapper());
		}

		public void Merge(ImageStylesWrapper source)
		{
			Merge(ImageStylesMerger, source);
		}

		public override void Free(UIntPtr handle)
		{
			Free(ImageStylesFreer, handle);
		}
	}
}
