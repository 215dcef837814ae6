/*
 * Records a path with its final file-name part from Path.GetFileName; a null path leaves both
 * properties null.
 */
using System.IO;

namespace GartaTix
{
    public class RecentToolInfo
    {
        public RecentToolInfo(string path)
        {
            if (path != null)
            {
                MbxName = Path.GetFileName(path);
                MbxPath = path;
            }
        }
        public string MbxName { get; set; }
        public string MbxPath { get; set; }
    }
}
