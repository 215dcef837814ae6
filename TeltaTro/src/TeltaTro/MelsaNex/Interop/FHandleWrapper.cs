using System;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Interop
{
	/// <summary>
	/// Holds a handle to an object of the host's native side. A new handle makes the wrapper dirty;
	/// Dispose hands a live handle to Free. Subclasses clone, merge and free through the delegates
	/// the host assigns (Delegates.cs).
	/// </summary>
	public abstract class FHandleWrapper : Observable, ICloneable
	{
		private readonly string _typeName;
		private UIntPtr _fHandle = UIntPtr.Zero;
		private bool _disposed;

		protected FHandleWrapper(string typeName)
		{
			_typeName = typeName;
		}

		public UIntPtr FHandle
		{
			get
			{
				CheckDispose();
				return _fHandle;
			}
			set
			{
				CheckDispose();
				if (_fHandle != value)
				{
					_fHandle = value;
					Dirty = true;
				}
			}
		}

		public abstract object Clone();

		/// <summary>
		/// Frees a native handle of this wrapper's type.
		/// </summary>
		public abstract void Free(UIntPtr handle);

		/// <summary>
		/// Frees the handle through the freer; a zero handle or an unassigned freer frees nothing.
		/// </summary>
		protected void Free(FHandleFreer freer, UIntPtr handle)
		{
			if (freer != null && handle != UIntPtr.Zero)
			{
				freer(handle);
			}
		}

		/// <summary>
		/// Gives the copy its own handle, cloned through the cloner, and resets it. A zero handle
		/// has nothing to clone, so its copy holds a zero handle too.
		/// </summary>
		protected object Clone(FHandleCloner cloner, FHandleWrapper copy)
		{
			CheckDispose();
			if (_fHandle != UIntPtr.Zero)
			{
				if (cloner == null)
				{
					throw new NullReferenceException(_typeName + " cloner");
				}
				copy.FHandle = cloner(_fHandle);
			}
			copy.Reset();
			return copy;
		}

		/// <summary>
		/// Merges the source's native object into this one; the wrapper turns dirty when the merge
		/// worked.
		/// </summary>
		protected void Merge(FHandleMerger merger, FHandleWrapper source)
		{
			CheckDispose();
			if (merger == null)
			{
				throw new NullReferenceException(_typeName + " merger");
			}
			if (merger(_fHandle, source.FHandle))
			{
				Dirty = true;
			}
		}

		/// <summary>
		/// Throw an exception if dispose has been called.
		/// </summary>
		protected void CheckDispose()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(_typeName);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				try
				{
					if (_fHandle != UIntPtr.Zero)
					{
						Free(_fHandle);
						_fHandle = UIntPtr.Zero;
					}
					_disposed = true;
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
	}
}
