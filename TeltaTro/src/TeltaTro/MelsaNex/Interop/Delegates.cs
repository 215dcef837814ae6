/*
 * Delegate shapes for merging, cloning and freeing values that are passed as UIntPtr handles.
 */
using System;

namespace TeltaTro.MelsaNex.Interop
{

    public delegate Boolean FHandleMerger( UIntPtr fHandleTarget, UIntPtr fHandleSource );
    public delegate UIntPtr FHandleCloner( UIntPtr fHandleSource );
    public delegate void FHandleFreer( UIntPtr fHandleSource );

}
