/*
 * Tracks one height change at a time: after Start, RaiseEvent returns true once, on the first
 * height that WpfHelper.PixelsEqual deems different, and tracking stops until Start is called
 * again.
 */
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
	public class HeightChangeTracker
	{
		private double _startHeight;

		private bool _raiseEvent;

		public void Start(double height)
		{
			_startHeight = height;
			_raiseEvent = true;
		}

		public bool RaiseEvent(double currentHeight)
		{
			if (_raiseEvent)
			{
				if (double.IsNaN(_startHeight) && double.IsNaN(currentHeight))
				{
					return false;
				}

				if (!WpfHelper.PixelsEqual(_startHeight, currentHeight))
				{
					CancelTracking();
					return true;
				}
			}

			return false;
		}

		public bool Tracking()
		{
			return _raiseEvent;
		}

		public void CancelTracking()
		{
			_raiseEvent = false;
		}
	}
}
