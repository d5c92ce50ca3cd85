using System;

namespace ARSoft.Tools.Net.Dns
{
	/// <summary>
	/// Zone flags
	/// </summary>
	[Flags]
	public enum ZoneFlags : ushort
	{
		/// <summary>
		/// no flags
		/// </summary>
		None = 0,

		/// <summary>
		/// Zone has A records
		/// </summary>
		IPv4 = 1,

		/// <summary>
		/// Zone has AAAA records
		/// </summary>
		IPv6 = 2,

		/// <summary>
		/// Zone has A records for wildcard alias
		/// </summary>
		IPv4WildcardAlias = 4,

		/// <summary>
		/// Zone has AAAA records for wildcard alias
		/// </summary>
		IPv6WildcardAlias = 8,

		/// <summary>
		/// Zone is allowed to do a zone transfer (axfr)
		/// </summary>
		AllowZoneTransfer = 16,

		/// <summary>
		/// Zone supports DNSSEC
		/// </summary>
		DnsSec = 32,

		/// <summary>
		/// Zone supports GeoDNS
		/// </summary>
		GeoDNS = 64
	}
}
