/*
 * Plain data holders: one describes a coordinate system by description, value, unit and whether it
 * is latitude/longitude; the other carries gridline labeling and spacing settings for a map layer.
 */
using System.Collections.Generic;
using System.Windows;
using TeltaTro.MelsaNex.Models;

namespace TeltaTro.MelsaNex.Models
{
	public class CoordinateSystem
	{
		public string Description { get; set; }

		public string Value { get; set; }

		public bool IsLatLongCoord { get; set; }

		public string CoordSysUnit { get; set; }

		public CoordinateSystem(string description, string value, bool isLatLong, string coordSysUnits)
		{
			Description = description;
			Value = value;
			IsLatLongCoord = isLatLong;
			CoordSysUnit = coordSysUnits;
		}

		/// <summary>
		/// Leaves every property at its default: strings null and IsLatLongCoord false.
		/// </summary>
		public CoordinateSystem()
		{

		}
	}


	public class Gridline
	{
		/// <summary>
		/// Defaults are centered, horizontal labels, a label offset of 2 from the line and 5 from
		/// the map edge.
		/// </summary>
		public Gridline()
		{
			HorizontalLabelAlignment = HorizontalAlignment.Center;
			VerticalLabelAlignment = VerticalAlignment.Center;
			GridlineLabelDirection = LabelDirection.Horizontal;
			LabelLineOffset = 2;
			LabelMapEdgeOffset = 5;
		}

		public double MapId { get; set; }

		public int LayerId { get; set; }

		public HorizontalAlignment HorizontalLabelAlignment { get; set; }

		public VerticalAlignment VerticalLabelAlignment { get; set; }

		public LabelDirection GridlineLabelDirection { get; set; }

		public LatLongLabelFormat LabelFormat { get; set; }

		/// <summary>
		/// Not created by the constructor, so it is null until assigned.
		/// </summary>
		public List<LabelSides> LabelSides { get; set; }

		public int LabelMapEdgeOffset { get; set; }

		public int LabelLineOffset { get; set; }

		public double AutoHorizontalSpacing { get; set; }

		public double AutoVerticalSpacing { get; set; }

		/// <summary>
		/// Chooses between the auto spacing values and other spacing; this class only stores the
		/// flag.
		/// </summary>
		public bool UseAutoSpacing { get; set; }

		public bool IsLatLongProjection { get; set; }
	}
}
