using System;
using TeltaTro.MelsaNex.Collections;
using TeltaTro.Mapping;
namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The layer display properties collection
    /// </summary>
    public class LcDisplayPropInfoList : PropertyCollection<LcDisplayPropsInfo>
    {
        /// <summary>
        /// clone the property collection
        /// update this method when new properties are added to the model
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            CheckDispose();

            LcDisplayPropInfoList newList = new LcDisplayPropInfoList();
            foreach (LcDisplayPropsInfo lpi in this)
            {

                // Items whose Clone does not return an LcDisplayPropsInfo are skipped, so the copy
                // can hold fewer items than this list.
                LcDisplayPropsInfo newInfo = lpi.Clone() as LcDisplayPropsInfo;

                if (newInfo != null)
                {
                    newList.Add(newInfo);
                }
            }
            return newList;
        }

        public void Merge(LcDisplayPropInfoList sourceList)
        {
            CheckDispose();
            // Items are paired by position; when the counts differ, nothing is merged and nothing
            // is reported.
            if (sourceList.Count == this.Count)
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i].Merge(sourceList[i], true);
                }
            }
        }
    }
}
