/*
 * Holds a label's font settings: style flags, family, a nullable size, font and background colors.
 * The copy constructor and Clone duplicate a definition. Merge narrows it against another one: a
 * flag stays set only if both have it set, and family or size become null where the two differ, so
 * null stands for mixed values. Halo and highlight exclude each other through their setters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Interop
{
	public class LabelFontDefinition : ICloneable
	{
		private bool _isHalo;
		private bool _isHighlight;

		/// <summary>
		/// Defaults are Arial at the helper's default size in black.
		/// </summary>
		public LabelFontDefinition()
		{
			FontFamily = new FontFamily("Arial");
			FontSize = FontHelper.DefaultFontSize;
			FontColor = Colors.Black;
		}

		public LabelFontDefinition(LabelFontDefinition that)
		{
			IsAllCaps = that.IsAllCaps;
			IsBold = that.IsBold;
			IsExpanded = that.IsExpanded;
			// Backing fields are written directly, bypassing the exclusive setters, so both flags
			// are copied exactly as they are.
			_isHalo = that.IsHalo;
			_isHighlight = that.IsHighlight;
			IsItalics = that.IsItalics;
			IsShadow = that.IsShadow;
			IsStrikeOut = that.IsStrikeOut;
			IsUnderlined = that.IsUnderlined;
			// A null (mixed) size becomes the default size in the copy.
			FontSize = that.FontSize ?? FontHelper.DefaultFontSize;
			FontFamily = that.FontFamily;
			FontColor = that.FontColor;
			BackgroundColor = that.BackgroundColor;
			BSelected = that.BSelected;
		}

		public void Merge(LabelFontDefinition that)
		{
			// Logical AND: true merged with false gives false, and a flag stays true only while
			// every merged definition has it.
			IsAllCaps &= that.IsAllCaps;
			IsBold &= that.IsBold;
			IsExpanded &= that.IsExpanded;
			// These go through the setters, so a true result for one of halo or highlight clears
			// the other.
			IsHalo &= that.IsHalo;
			IsHighlight &= that.IsHighlight;
			IsItalics &= that.IsItalics;
			IsShadow &= that.IsShadow;
			IsStrikeOut &= that.IsStrikeOut;
			IsUnderlined &= that.IsUnderlined;

			// Example: 10 merged with 12 gives null. Once null, the size stays null on later
			// merges because the test needs a non-null value.
			if (FontSize != null && !FontSize.Equals(that.FontSize))
			{
				FontSize = null;
			}
			// Like the size, a family that differs becomes null and then stays null.
			if (FontFamily != null && !FontFamily.Equals(that.FontFamily))
			{
				FontFamily = null;
			}
		}

		public IList<int> FontSizes => FontHelper.FontSizes;

		public IEnumerable<FontFamily> FontFamilies => FontHelper.FontFamilies;

		public bool IsAllCaps { get; set; }

		public bool IsBold { get; set; }

		public bool IsExpanded { get; set; }

		/// <summary>
		/// Setting true clears IsHighlight; setting false leaves IsHighlight as it is.
		/// </summary>
		public bool IsHalo
		{
			get { return _isHalo; }

			set
			{
				_isHalo = value;

				if (value)
				{
					IsHighlight = false;
				}
			}
		}

		/// <summary>
		/// Setting true clears IsHalo, the mirror of the IsHalo setter.
		/// </summary>
		public bool IsHighlight
		{
			get { return _isHighlight; }

			set
			{
				_isHighlight = value;

				if (value)
				{
					IsHalo = false;
				}
			}
		}

		public bool IsItalics { get; set; }

		public bool IsShadow { get; set; }

		public bool IsStrikeOut { get; set; }

		public bool IsUnderlined { get; set; }

		public FontFamily FontFamily { get; set; }

		/// <summary>
		/// Null means the merged definitions had different sizes.
		/// </summary>
		public int? FontSize { get; set; }

		public Color FontColor { get; set; }

		public Color BackgroundColor { get; set; }

		public bool BSelected { get; set; }

		public double ClientHeight { get; set; }

		public object Clone()
		{
			// The initializer runs the setters in order, so a source with both halo and highlight
			// set gives a clone with only highlight set. A null size becomes the default.
			return new LabelFontDefinition
			{
				IsAllCaps = IsAllCaps,
				IsBold = IsBold,
				IsExpanded = IsExpanded,
				IsHalo = IsHalo,
				IsHighlight = IsHighlight,
				IsItalics = IsItalics,
				IsShadow = IsShadow,
				IsStrikeOut = IsStrikeOut,
				IsUnderlined = IsUnderlined,
				FontFamily = FontFamily,
				FontSize = FontSize ?? FontHelper.DefaultFontSize,
				FontColor = FontColor,
				BackgroundColor = BackgroundColor,
				BSelected = BSelected,
				ClientHeight = ClientHeight
			};
		}

		/// <summary>
		/// Flags print as T or F, giving a compact dump of the state.
		/// </summary>
		public override string ToString()
		{
			return
				$"[IsAllCaps: {(IsAllCaps ? "T" : "F")}; IsBold: {(IsBold ? "T" : "F")}; IsExpanded: {(IsExpanded ? "T" : "F")}; IsHalo: {(IsHalo ? "T" : "F")}; IsHighlight: {(IsHighlight ? "T" : "F")}; IsItalics: {(IsItalics ? "T" : "F")}; IsShadow: {(IsShadow ? "T" : "F")}; IsStrikeOut: {(IsStrikeOut ? "T" : "F")}; IsUnderlined: {(IsUnderlined ? "T" : "F")}; FontFamily: {FontFamily}; FontSize: {FontSize}; FontColor: {FontColor}; BackgroundColor: {BackgroundColor}]";
		}
	}
}
