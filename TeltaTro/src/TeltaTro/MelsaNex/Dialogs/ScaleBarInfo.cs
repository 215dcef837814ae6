using System;
using System.Drawing;

using TeltaTro.MelsaNex.Interop;

namespace TeltaTro.MelsaNex.Dialogs
{
	public class ScaleBarInfo : AdornmentInfo
	{
		bool _disposed;

		/// <summary>
		/// Type, PaperUnit and GroundUnit start at -1; Type -1 means user defined. The common info
		/// is cloned so this object never shares the caller's instance.
		/// </summary>
		public ScaleBarInfo(CommonAdornmentInfo adornmentInfo)
		{
			//ADORNMENT SPECIFIC PROPERTIES
			PaperWidth = CreateViewProperty<double>();
			PaperWidth.Value = 1.0;

			PaperHeight = CreateViewProperty<double>();
			PaperHeight.Value = 0.1;

			PaperUnit = CreateViewProperty<short>();
			PaperUnit.Value = -1;

			GroundWidth = CreateViewProperty<double>();
			GroundWidth.Value = 1.0;

			GroundUnit = CreateViewProperty<short>();
			GroundUnit.Value = -1;

			Type = CreateViewProperty<short>();
			Type.Value = -1;

			ToolSetting = new ToolSettingsWrapper();
			OriginalToolSetting = new ToolSettingsWrapper();

			BackgroundToolSetting = new ToolSettingsWrapper();
			BackgroundOriginalToolSetting = new ToolSettingsWrapper();

			AddCartographicScale = CreateViewProperty<bool>();
			AddCartographicScale.Value = false;

			AutomaticScaling = CreateViewProperty<bool>();
			AutomaticScaling.Value = true;

			IsTransparent = CreateViewProperty<bool>();
			IsTransparent.Value = false;

			TransparentPercentage = CreateViewProperty<short>();
			TransparentPercentage.Value = 0;

			// Precision used for double-valued settings; copied by Merge.
			DoublePrecision = 10;

			WasReset = false;

			//COMMON ADORNMENT PROPERTIES
			AdornmentInformation = CreateViewProperty<CommonAdornmentInfo>();
			AdornmentInformation.Value = (CommonAdornmentInfo)adornmentInfo.Clone();
		}


		public ViewProperty<bool> IsTransparent { get; set; }
		public ViewProperty<short> TransparentPercentage { get; set; }

		public ViewProperty<double> PaperWidth { get; set; }   // Width of scalebar within its bounding rectangle.
		public ViewProperty<double> PaperHeight { get; set; }   // Height of scalebar within its bounding rectangle.
		public ViewProperty<short> PaperUnit { get; set; }    // units of scalebar's bounding rectangle    
		public ViewProperty<double> GroundWidth { get; set; }   // total ground width or distance of the scalebar overall
		public ViewProperty<short> GroundUnit { get; set; }    //units of scalebar 
		public ViewProperty<short> Type { get; set; } // -1 = user defined, 0 = standard, 1 = bullseye, 2 = graduated line, 3 = double alternating line, 4 = single alternating line.

		public ToolSettingsWrapper ToolSetting { get; set; } // this contains the style and text for the default tool.

		//This contains the original style and text for the tool. We need this because there is code in TeltaTroTool.UpdateToolUI that ignores the 
		//style and so if we change the style we cant just reset the point back to it's original color if the user cancels.
		public ToolSettingsWrapper OriginalToolSetting { get; set; }

		public ViewProperty<bool> AddCartographicScale { get; set; } // I.E.  1:1,000  This text is aded and treated as an additional line of text on the ScaleBarInfo object.
		public ViewProperty<bool> AutomaticScaling { get; set; }     // user is sizing the scalebar with arrows and shift and control keys

		public ToolSettingsWrapper BackgroundToolSetting { get; set; } // backbround toolsetting

		// This contains the original background style and text for the tool. We need this because there is code 
		// in TeltaTroTool.UpdateToolUI that ignores the style and so if we change the style we cant just reset the 
		// point back to it's original color if the user cancels.
		public ToolSettingsWrapper BackgroundOriginalToolSetting { get; set; }    

		public ViewProperty<CommonAdornmentInfo> AdornmentInformation { get; set; }

		// I do not usually mind exposing fields, but in this case, I would hate to get it accidentally deeply confused with
		// the AdornmentInformation.Value.HaveCustomSize property that is similar in name. 
		public bool WasReset { get; set; }

		public Bitmap RegionSwatch { get; set; }

		public Bitmap LineSwatch { get; set; }

		public Bitmap TextSwatch { get; set; }

		public Bitmap BackgroundRegionSwatch { get; set; }

		public short DoublePrecision { get; set; }

		/// <summary>
		/// Copy is built empty, then filled by Merge, then Reset so cancel restores to the copied
		/// state; reordering Merge and Reset would reset an unfilled object.
		/// </summary>
		public object Clone()
		{
			CheckDispose();

			CommonAdornmentInfo commonInfo = (CommonAdornmentInfo)AdornmentInformation.Value.Clone();

			ScaleBarInfo scaleBarInfo = new ScaleBarInfo(commonInfo);

			scaleBarInfo.Merge(this);

			// useful in the event the user cancels.
			scaleBarInfo.Reset();

			// did not intialize the whole object this way since it does not define any passed into it (expects to just be merged), 
			// so the common adornment swatches need to be disposed...
			commonInfo.Dispose();

			return scaleBarInfo;
		}

		public object Clone(CommonAdornmentInfo adornmentInfo)
		{
			CheckDispose();

			// Replaces the current common info before copying, so the caller's object becomes part
			// of this instance as well as the copy.
			AdornmentInformation.Value = adornmentInfo;

			return Clone();
		}


		/// <summary>
		/// Tool settings and swatches are deep-cloned, never shared; the old tool settings are
		/// disposed before being replaced. Every swatch of the source must be non-null or Clone
		/// throws.
		/// </summary>
		public void Merge(ScaleBarInfo scaleBarInfo)
		{
			CheckDispose();

			PaperWidth.Value = scaleBarInfo.PaperWidth.Value;
			PaperHeight.Value = scaleBarInfo.PaperHeight.Value;
			PaperUnit.Value = scaleBarInfo.PaperUnit.Value;

			GroundWidth.Value = scaleBarInfo.GroundWidth.Value;
			GroundUnit.Value = scaleBarInfo.GroundUnit.Value;

			Type.Value = scaleBarInfo.Type.Value;

			// Disposing first keeps the old wrappers from leaking once the references are
			// overwritten.
			ToolSetting.Dispose();
			OriginalToolSetting.Dispose();
			ToolSetting = (ToolSettingsWrapper)scaleBarInfo.ToolSetting.Clone();
			OriginalToolSetting = (ToolSettingsWrapper)scaleBarInfo.OriginalToolSetting.Clone();

			// Swatch img for scale bar and text
			RegionSwatch = (Bitmap)scaleBarInfo.RegionSwatch.Clone();
			LineSwatch = (Bitmap)scaleBarInfo.LineSwatch.Clone();
			TextSwatch = (Bitmap)scaleBarInfo.TextSwatch.Clone();

			// Handle background
			BackgroundToolSetting.Dispose();
			BackgroundOriginalToolSetting.Dispose();
			BackgroundToolSetting = (ToolSettingsWrapper)scaleBarInfo.BackgroundToolSetting.Clone();
			BackgroundOriginalToolSetting = (ToolSettingsWrapper)scaleBarInfo.BackgroundOriginalToolSetting.Clone();

			BackgroundRegionSwatch = (Bitmap)scaleBarInfo.BackgroundRegionSwatch.Clone();

			AddCartographicScale.Value = scaleBarInfo.AddCartographicScale.Value;
			AutomaticScaling.Value = scaleBarInfo.AutomaticScaling.Value;

			IsTransparent.Value = scaleBarInfo.IsTransparent.Value;
			TransparentPercentage.Value = scaleBarInfo.TransparentPercentage.Value;

			DoublePrecision = scaleBarInfo.DoublePrecision;
		}

		protected void CheckDispose()
		{
			// Every public operation calls this first, so use after Dispose throws
			// ObjectDisposedException.
			if (_disposed)
			{
				throw new ObjectDisposedException("ScaleBarInfo");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				try
				{
					// Swatches are disposed only on the managed path; they must all be non-null
					// here.
					if (disposing)
					{
						// dispose managed objects
						RegionSwatch.Dispose();
						TextSwatch.Dispose();
						LineSwatch.Dispose();

						BackgroundRegionSwatch.Dispose();
					}

					// Tool settings are null-checked, unlike the swatches, since each may be
					// missing.
					if (ToolSetting != null)
					{
						ToolSetting.Dispose();
					}

					if (OriginalToolSetting != null)
					{
						OriginalToolSetting.Dispose();
					}

					if (BackgroundToolSetting != null)
					{
						BackgroundToolSetting.Dispose();
					}

					if (BackgroundOriginalToolSetting != null)
					{
						BackgroundOriginalToolSetting.Dispose();
					}


					// indicate that the instance has been disposed
					_disposed = true;
				}
				finally
				{
					// In finally so the base class releases its state even if a swatch or setting
					// throws.
					base.Dispose(disposing);
				}
			}
		}
	}
}
