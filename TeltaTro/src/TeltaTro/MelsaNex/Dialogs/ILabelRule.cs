/*
 * Declares the operations for applying labeling rules to regions, lines and points. There are
 * preset rules with no arguments, parameterized region and line rules, and HasRegions, HasLines
 * and HasPoints checks for which geometry kinds are present, followed by Apply or Preview.
 */
namespace TeltaTro.MelsaNex.Dialogs
{
    public interface ILabelRule
    {
        void ApplyRegionAutoSizeDefaultRule();
        void ApplyRegionAutoSizeWithCalloutRule();
        void ApplyRegionAutoSizeWithOverflowRule();
        void ApplyRegionCentroidsRule();
        void ApplyLineCurvedDefaultRule();
        void ApplyLineCurvedWithFallbackRule();
        void ApplyLineRotatedRule();
        void ApplyLineHorizontalRule();
        void ApplyPointsDefaultRule();
        /// <summary>
        /// Every parameter here and in ApplyLineLabelRule is nullable, so callers may pass null for
        /// any single setting.
        /// </summary>
        void ApplyRegionLabelRule(int? labelPosition, int? offset, bool? bAllowOverlap, bool? bPosRet, bool? autoPosition, int? autoSize, bool? autoCallout, bool? bSuppressIfNoFit);
        void ApplyLineLabelRule(int? labelPosition, int? offset, bool? bAllowOverlap, bool? bPosRet, bool? partialObjects, int? orientation, bool? overhang, bool? bCurvedFallback);
        bool HasRegions();
        bool HasLines();
        bool HasPoints();
        void Apply();
        void Preview(bool revert);
    }
}
