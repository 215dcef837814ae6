using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary> Class which encapsulates a single brush/color chooser.
    /// It has an MI brush number property and <see cref="System.Windows.Media.Brush">System.Windows.Media.Brush</see> property.
    /// It implements an equality comparison so it can be used as the SelectedValue of a LegendDropDownMenu. </summary>
    public class WpfBrush : IEquatable<WpfBrush>
    {
        public const int PatNone = 0;
        public const int PatHollow = 1;
        public const int PatSolid = 2;
        public const int PatDiagCross = 8;

        private int _patternId = PatHollow;
        private static readonly ResourceDictionary HatchBrushResourceDictionary = new ResourceDictionary { Source = new Uri("/landetia;component/DesignerCanvas/HatchPatternBrushes.xaml", UriKind.RelativeOrAbsolute) };

        private static readonly Dictionary<int, string> HatchPatternDictionary = new Dictionary<int, string>
        {
            {3, "HorizontalHatchBrush"},
            {4, "VerticalHatchBrush"},
            {5, "BackwardDiagHatchBrush"},
            {6, "ForwardDiagHatchBrush"},
            {7, "CrossHatchBrush"},
            {8, "DiagCrossHatchBrush"}
        };

        #region Construction

        public WpfBrush(int patternId, Color fgColor, Color bgColor, bool transparentBkgnd)
        {
            PatternId = patternId;
            ForegroundColor = fgColor;
            BackgroundColor = bgColor;
            TransparentBackground = transparentBkgnd;
            ConstructBrush();
        }

        public WpfBrush(WpfBrush brush)
        {
            if (brush != null)
            {
                PatternId = brush.PatternId;
                ForegroundColor = brush.ForegroundColor;
                BackgroundColor = brush.BackgroundColor;
                TransparentBackground = brush.TransparentBackground;
                if (brush.SystemBrush == null)
                {
                    ConstructBrush();
                }
                else
                {
                    // The source brush may be frozen, so it is cloned and then frozen again.
                    SystemBrush = brush.SystemBrush.Clone();
                }
                if (SystemBrush.CanFreeze)
                {
                    SystemBrush.Freeze();
                }
            }
            else
            {
                PatternId = WpfBrush.PatHollow;
                ForegroundColor = Colors.Black;
                BackgroundColor = Colors.White;
                TransparentBackground = false;
                ConstructBrush();
            }
        }

        // Default: Transparent Brush.
        public WpfBrush()
        {
            PatternId = WpfBrush.PatHollow;
            ForegroundColor = Colors.Black;
            BackgroundColor = Colors.White;
            TransparentBackground = false;
            ConstructBrush();
        }

        public static WpfBrush TransparentBrush
        {
            get { return new WpfBrush(); }
        }

        #endregion
        /// <returns> Normalized value of specified patternId (Pat-None => Pat-Hollow). </returns>
        private static int NormalizePatternId(int patternId)
        {
            // Pattern ids below PatSolid become PatHollow, so 0 and 1 are stored the same and
            // compare equal.
            return patternId < PatSolid ? PatHollow : patternId;
        }

        /// <summary> Identifier of this brush in LEGEND_BRUSH ucm file [0=none,1=hollow,2=solid,3=horiz,4=vert,5=backdiag,6=fordiag,7=cross,8,=diagcross]. </summary>
        public int PatternId
        {
            get { return _patternId; }
            private set{ _patternId = NormalizePatternId(value); }
        }

        /// <summary> Foreground Color of Brush. </summary>
        public Color ForegroundColor { get; }

        /// <summary> Pattern Background Color of Brush. </summary>
        public Color BackgroundColor { get; }

        /// <summary> Whether to use TranparentBackground (TransBack attribute in MapBasic brush syntax) in pattern rendering. </summary>
        public bool TransparentBackground { get; }

        #region Comparison Operators
        /// <summary> Compares two WpfBrush instances (this & specified rhBrush) and returns true if they are the same or equivalent. </summary> 
        public bool Equals(WpfBrush rhBrush)
        {
            // Also returns false for null, since the null-conditional gives null, which never
            // equals an int.
            if (PatternId != rhBrush?.PatternId)
            {
                return false;
            }

            if (PatternId == PatNone || PatternId == PatHollow)
            {
                return true;
            }

            if (PatternId == PatSolid)
            {
                return ForegroundColor == rhBrush.ForegroundColor;
            }

            return ForegroundColor == rhBrush.ForegroundColor &&
                   TransparentBackground == rhBrush.TransparentBackground &&
                  (TransparentBackground || BackgroundColor == rhBrush.BackgroundColor);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals(obj as WpfBrush);
        }

        /// <summary>
        /// Hashes every field, including ones Equals can ignore, so two equal brushes may get
        /// different hash codes; avoid using these as hash keys.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                const int Key = 13;
                int hashCode = Key;
                hashCode = (hashCode * 397) ^ PatternId;
                hashCode = (hashCode * 397) ^ ForegroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ TransparentBackground.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        /// <summary> Construct a <see cref="Brush">System.Windows.Media.Brush</see> instance that approximates this MapBasic brush. </summary>
        private void ConstructBrush()
        {
            // Ids above PatDiagCross reach the solid branch, so an unknown pattern draws as a
            // solid foreground fill.
            if (PatternId < PatSolid)
            {
                SystemBrush = Brushes.Transparent; // For PAT-None, or PAT-Hollow (these brushes are now the same).
            }
            else if (PatternId > PatSolid && PatternId <= PatDiagCross)
            {
                ConstructHatchBrush();
            }
            else // solid, or unknown pattern ids.
            {
                SystemBrush = new SolidColorBrush(ForegroundColor);
            }

            // Frozen brushes can be shared across threads and are not tracked for changes.
            if (SystemBrush.CanFreeze)
            {
                SystemBrush.Freeze();
            }
        }

        // Construct Hatch Brush from Hatch template (if transparent background then outer drawingGroup & inner drawing consist of only 1 child).
        private void ConstructHatchBrush()
        {
            // The template is shared through the resource dictionary; it is used directly only
            // when nothing in it needs to change.
            var patBrush = (DrawingBrush)HatchBrushResourceDictionary[HatchPatternDictionary[PatternId]];
            Color clrFore = ForegroundColor;
            if (clrFore.Equals(Colors.Black) && TransparentBackground) // No Need to Clone!!!!!
            {
                SystemBrush = patBrush;
                return;
            }

            // Cloning before editing keeps the colors of one brush out of the shared template and
            // out of every other brush.
            patBrush = patBrush.Clone();
            // Colors are applied only when the drawing has a background child at index 0 and a
            // pattern child at index 1; with a transparent background the background child keeps
            // the template's own fill.
            if (patBrush.Drawing is DrawingGroup dwGroup && dwGroup.Children.Count == 2)
            {
                if (!TransparentBackground && dwGroup.Children[0] is GeometryDrawing drBack)
                {
                    drBack.Brush = new SolidColorBrush(BackgroundColor);
                }
                if (dwGroup.Children[1] is GeometryDrawing drFore && drFore.Pen != null)
                {
                    drFore.Pen.Brush = new SolidColorBrush(ForegroundColor);
                }
            }

            SystemBrush = patBrush;
        }

        /// <summary> Construct the <see cref="Brush">System.Windows.Media.Brush</see> property using the specified fill pattern. </summary>
        public void ConstructPatternBrush(System.Drawing.Bitmap fillPatternBitmap)
        {
            if (fillPatternBitmap == null)
            {
                return;
            }
            // No-op for a null bitmap, which keeps the brush built by the constructor.
            var patBrush = new ImageBrush
            {
                ImageSource = SwatchHelper.ImageSourceFromBitmap(SwatchHelper.ApplyColors(fillPatternBitmap, ForegroundColor, BackgroundColor, TransparentBackground)),
                TileMode = TileMode.Tile,
                Stretch = Stretch.None,
                ViewportUnits = BrushMappingMode.Absolute
            };
            // An absolute viewport the size of the image tiles the pattern at its pixel size and
            // does not stretch it to the filled area.
            patBrush.Viewport = new Rect(0, 0, patBrush.ImageSource.Width, patBrush.ImageSource.Height);
            SystemBrush = patBrush;
            if (SystemBrush.CanFreeze)
            {
                SystemBrush.Freeze();
            }
        }

        /// <returns> MapBasic Brush expression that this object was created from. </returns>
        public string ToMapBasicBrush()
        {
            // The background color is left out when the background is transparent; for example,
            // pattern 2 with a transparent background gives "Brush(2,<fg>)".
            return !TransparentBackground
                ? $"Brush({PatternId},{WpfHelper.ClrColorToRgbValue(ForegroundColor)},{WpfHelper.ClrColorToRgbValue(BackgroundColor)})"
                : $"Brush({PatternId},{WpfHelper.ClrColorToRgbValue(ForegroundColor)})";
        }

        /// <summary> <see cref="Brush">System.Windows.Media.Brush</see> that approximates this MapBasic brush. </summary>
        public Brush SystemBrush { get; private set; }
    }
}
