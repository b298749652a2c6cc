using MemoryMap;

namespace Utility
{
	/// <summary>Unit conversions of the simulator's readings.</summary>
	public static class Conv
	{
		public static double DEGFtoDEGC(double fahrenheit)
		{
			return (fahrenheit - 32.0) * 5.0 / 9.0;
		}

		/// <summary>US gallons of Jet A-1 to kilograms: 3.785 litres a gallon at 0.8 kg a litre.</summary>
		public static double GALtoKGJetA1(double gallons)
		{
			return gallons * 3.785411784 * 0.8;
		}

		public static double MPStoKNOTS(double metresPerSecond)
		{
			return metresPerSecond * 3600.0 / 1852.0;
		}
	}

	public static class PowerUtils
	{
		/// <summary>Opens the map that IsSwitchedOn reads.</summary>
		public static void initialize()
		{
			AcfSystemsData.openOrCreate();
		}

		/// <summary>On when on by default, or when bus powered and the avionics bus has power.</summary>
		public static bool IsSwitchedOn(bool busPowered, bool onByDefault)
		{
			return onByDefault || (busPowered && AcfSystemsData.data.AvionicsPowerOn > 0);
		}
	}
}
