/*
 * Wraps a native handle to a layout-frames blob, using static delegates assigned elsewhere to
 * clone and free it.
 */
namespace TeltaTro.MelsaNex.Interop
{
	public class LayoutFramesBlobWrapper : FHandleWrapper
	{
		public static FHandleCloner LayoutFramesBlobCloner { get; set; }

		public static FHandleFreer LayoutFramesBlobFreer { get; set; }

		public LayoutFramesBlobWrapper() : base("LayoutFramesBlobWrapper") {}

		public override void Reset()
		{
			CheckDispose();
			base.Reset();
		}

		public override object Clone()
		{
			CheckDispose();
			if (LayoutFramesBlobCloner == null)
			{
				// Cloning cannot proceed until the static cloner delegate has been assigned.
				throw new System.NullReferenceException("LayoutFramesBlobCloner");
			}
			var retValue = new LayoutFramesBlobWrapper {FHandle = LayoutFramesBlobCloner(FHandle)};
			retValue.Reset();
			return retValue;
		}

		/// <summary>
		/// Frees the handle through the base helper, passing the static freer delegate.
		/// </summary>
		public override void Free(System.UIntPtr handle)
		{
			Free(LayoutFramesBlobFreer, handle);
		}
	}
}
