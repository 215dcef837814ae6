namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// MelsaNex License class.
    /// </summary>
	public class MiLicense
	{
        /// <summary>
        /// MelsaNex License class constructor.
        /// Initializes string to empty string not null.
        /// </summary>
		public MiLicense()
		{
			// Every string starts as empty rather than null, so readers need no null checks on a
			// fresh instance.
			Licensee = string.Empty;
			SerialNumber = string.Empty;
			AccessCode = string.Empty;
			LicenseType = LicenseType.Unknown;
			LicenseInformationString = string.Empty;
			AdvancedTrialPeriodInformationString = string.Empty;
		}

		/// <summary>
		/// Licensee
		/// </summary>
		public string Licensee { get; set; }

		/// <summary>
		/// SerialNumber
		/// </summary>
		public string SerialNumber { get; set; }

		/// <summary>
		/// AccessCode
		/// </summary>
		public string AccessCode { get; set; }

		/// <summary>
		/// <see cref="LicenseType"/>
		/// </summary>
		public LicenseType LicenseType { get; set; }

		/// <summary>
		/// LicenseInformationString
		/// </summary>
		public string LicenseInformationString { get; set; }

		/// <summary>
		/// AdvancedTrialPeriodInformationString
		/// </summary>
		public string AdvancedTrialPeriodInformationString { get; set; }
	}
}
