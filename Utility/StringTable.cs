using System.Globalization;

namespace Utility
{
	/// <summary>
	/// The code's hidden-string lookups. They decode nothing: each returns the id's own digits as a
	/// fixed token, and whatever must match a hidden string (element names, resource keys, ini keys
	/// and values, button and simulator names) uses that same token.
	/// </summary>
	public static class StringTable
	{
		public static string es(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}

		public static string am(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>The same token lookup, for the HSI.</summary>
	public static class StringDecoder
	{
		public static string ez(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
