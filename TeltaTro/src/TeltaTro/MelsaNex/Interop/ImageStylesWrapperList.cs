/*
 * Collection of image style wrappers that deep-copies itself item by item and merges another list
 * entry by entry at matching positions.
 */
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Interop
{
	public class ImageStylesWrapperList : PropertyCollection<ImageStylesWrapper>
	{
		public object Clone()
		{
			var clone = new ImageStylesWrapperList();

			foreach (var item in this)
			{
				var itemClone = item.Clone() as ImageStylesWrapper;
				// Items whose Clone does not return an ImageStylesWrapper are dropped, so the copy
				// can be shorter.
				if (itemClone != null)
				{
					clone.Add(itemClone);
				}
			}

			return clone;
		}

		public void Merge(ImageStylesWrapperList sourceList)
		{
			// Lists of different lengths are not merged; this list is left unchanged.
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
