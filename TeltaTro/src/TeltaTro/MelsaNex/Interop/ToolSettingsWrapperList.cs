/*
 * Collection of tool settings wrappers that clones itself entry by entry and merges another list
 * of the same length position by position.
 */
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Interop
{
	public class ToolSettingsWrapperList : PropertyCollection<ToolSettingsWrapper>
	{
		public object Clone()
		{
			var clone = new ToolSettingsWrapperList();

			foreach (var item in this)
			{
				var itemClone = item.Clone() as ToolSettingsWrapper;
				// An item whose Clone does not yield a ToolSettingsWrapper is skipped, shortening
				// the copy.
				if (itemClone != null)
				{
					clone.Add(itemClone);
				}
			}

			return clone;
		}

		public void Merge(ToolSettingsWrapperList sourceList)
		{
			// A source list of a different length is ignored without any error.
			if (sourceList.Count == Count)
			{
				for (var i = 0; i < Count; i++)
				{
					this[i].Merge(sourceList[i]);
				}
			}
		}
	}
}
