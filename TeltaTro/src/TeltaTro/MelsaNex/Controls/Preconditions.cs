using System;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// Used inside base-constructor calls, where a statement can't run before the base call.
	/// </summary>
	public static class Preconditions
	{
		/// <summary>Validates that <paramref name="value"/> is not null.</summary>
		/// <typeparam name="T">Type of value to validate.</typeparam>
		/// <param name="value">Value to validate.</param>
		/// <returns>The <paramref name="value"/> if not null.</returns>
		/// <exception cref="ArgumentNullException">If <paramref name="value"/> is null.</exception>
		public static T CheckNotNull<T>(T value) where T: class
		{
			if (value == null)
			{
				// The exception names the type, for example "ILayoutController", because the
				// argument name isn't known here.
				throw new ArgumentNullException(typeof(T).Name);
			}

			return value;
		}
	}
}
