/*
 * Lets separate instrument processes share simulator readings through files in the temp folder.
 * Each static data class below owns one SharedMap for its nested Fields and one shared Fields
 * object. openOrCreate must run before initialize, read or a write, because until then the map is
 * null. Read copies the whole file into the Fields object field by field, and Write copies the
 * whole object back and flushes, so a writer overwrites every field. Every process must use the
 * same Fields declaration, since each field's offset is the sum of the sizes before it.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MemoryMap
{
	/// <summary>
	/// The memory map of one class: a file named after it in the system temp folder, mapped by every
	/// process that opens it (Mono's named maps are not shared between processes). The layout is the
	/// public fields of the class's Fields in order: a number as 8 bytes, text as 64 bytes of UTF-8.
	/// </summary>
	public sealed class SharedMap
	{
		/// <summary>
		/// Fixed width of a text field; longer UTF-8 text is cut to this many bytes when written.
		/// </summary>
		private const int textBytes = 64;
		private readonly FieldInfo[] fields;
		private readonly MemoryMappedViewAccessor view;

		public SharedMap(Type layout)
		{
			// Reflection gives no fixed order for GetFields, so sorting by metadata token keeps
			// the offsets in declaration order in every process.
			fields = layout.GetFields().OrderBy(field => field.MetadataToken).ToArray();
			// Example: AcfSystemsData's five doubles give 40 bytes and ButtonData's one string
			// gives 64. GPSData's empty Fields sums to 0, and the Max keeps it at 1 byte since an
			// empty file can't be mapped.
			long size = Math.Max(1, fields.Sum(field => field.FieldType == typeof(string) ? textBytes : 8));
			// The file is named after the class that declares the layout, e.g.
			// MemoryMap.EnviroData, so the layout must be a nested type. FileShare.ReadWrite lets
			// other processes open the same file at the same time.
			FileStream file = new FileStream(Path.Combine(Path.GetTempPath(), layout.DeclaringType.FullName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			// Only grows the file. A file made larger by another process keeps its size, and only
			// the first size bytes are mapped.
			if (file.Length < size)
			{
				file.SetLength(size);
			}
			view = MemoryMappedFile.CreateFromFile(file, null, size, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, false).CreateViewAccessor(0, size);
		}

		public void Read(object data)
		{
			long at = 0;
			foreach (FieldInfo field in fields)
			{
				if (field.FieldType == typeof(string))
				{
					byte[] text = new byte[textBytes];
					view.ReadArray(at, text, 0, textBytes);
					// Text ends at its first zero byte, or fills all 64 bytes when it has none.
					int length = Array.IndexOf(text, (byte)0);
					field.SetValue(data, Encoding.UTF8.GetString(text, 0, length < 0 ? textBytes : length));
					at += textBytes;
				}
				else
				{
					// Every non-string field has to be a double, because Read stores a double into
					// it and Write unboxes it as one.
					field.SetValue(data, view.ReadDouble(at));
					at += 8;
				}
			}
		}

		public void Write(object data)
		{
			long at = 0;
			foreach (FieldInfo field in fields)
			{
				if (field.FieldType == typeof(string))
				{
					byte[] text = new byte[textBytes];
					// A null string is written as empty. The new array is all zeros, so shorter
					// text is padded with the zero that Read stops at.
					byte[] value = Encoding.UTF8.GetBytes((string)field.GetValue(data) ?? string.Empty);
					Array.Copy(value, text, Math.Min(value.Length, textBytes));
					view.WriteArray(at, text, 0, textBytes);
					at += textBytes;
				}
				else
				{
					view.Write(at, (double)field.GetValue(data));
					at += 8;
				}
			}
			view.Flush();
		}
	}

	// Each map below: openOrCreate maps the file, initialize loads what it holds (zeros when new),
	// read refreshes data from it.

	public static class EnviroData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		/// <summary>
		/// The ?? makes later calls reuse the first map instead of mapping the file again.
		/// </summary>
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			/// <summary>
			/// Thirteen doubles: CurrentDay at offset 0, OutsideTempC at 96, 104 bytes in all.
			/// </summary>
			public double CurrentDay, CurrentMonth, LocalTimeHours, LocalTimeMinutes, LocalTimeSeconds, ZuluTimeHours, ZuluTimeMinutes, ZuluTimeSeconds;
			public double ElapsedTimeHours, ElapsedTimeMinutes, ElapsedTimeSeconds, IsDark, OutsideTempC;
		}
	}

	public static class AcfSystemsData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double AvionicsPowerOn, Generator1Amps, Generator2Amps, Bus1Volts, Bus2Volts;
		}
	}

	public static class RadioData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double XPNDR, XIDNT, XLIGHT, XPMODE;
		}
	}

	public static class ButtonData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		/// <summary>Reads the cockpit button pressed last into data.ButtonPressed.</summary>
		public static void getButtonPress() { read(); }

		/// <summary>Clears the press in the map, so no other instrument takes it.</summary>
		public static void removeButtonPress()
		{
			// Writing the whole Fields, which holds only ButtonPressed, stores 64 zero bytes, so
			// the next read in any process gets an empty string.
			data.ButtonPressed = string.Empty;
			map.Write(data);
		}

		public sealed class Fields
		{
			public string ButtonPressed;
		}
	}

	public static class FlightData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double VacuumHeadingPilot, VacuumHeadingCopilot, ElectricHeadingPilot, ElectricHeadingCopilot, AHARSHeadingPilot, AHARSHeadingCopilot;
			/// <summary>
			/// Sixteen doubles with the line above, 128 bytes; GroundSpeed sits at offset 48.
			/// </summary>
			public double GroundSpeed, PitchPilot, PitchCopilot, RollPilot, RollCopilot, Slip, DHBugPilot, DHBugCopilot, RadioAltPilot, RadioAltCopilot;
		}
	}

	public static class HSIData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double CRSPilot, CRSCopilot, HDEFPilot, HDEFCopilot, VDEFPilot, VDEFCopilot, TFPilot, TFCopilot, SRCPilot, SRCCopilot;
			/// <summary>
			/// With the line above, 21 doubles, 168 bytes; DMEPilot is at offset 80.
			/// </summary>
			public double DMEPilot, DMECopilot, SPDPilot, SPDCopilot, DISPilot, DISCopilot, GSPilot, GSCopilot, ArrowSGL, ArrowDBL, Arc;
		}
	}

	public static class NavigationData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double ADF1Bearing, ADF2Bearing, N1BRG, N2BRG;
		}
	}

	public static class GPSData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		// No form reads a GPS field yet.
		public sealed class Fields
		{
		}
	}

	public static class AutoPilotData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double HeadingSelectedPilot, HeadingSelectedCopilot, FlightDirectorPitch, FlightDirectorRoll, FlightDirectorMode, AutoPilotOn;
			/// <summary>
			/// Eleven doubles with the line above, 88 bytes in all.
			/// </summary>
			public double ApproachHold, NavHold, YawDamper, AltitudeHold, HeadingHold;
		}
	}

	public static class MiscData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public string Simulator;
		}
	}

	public static class AnnunciatorData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double Engine1Chip;
		}
	}

	public static class EngineData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double Torque1, InterTurbineTemp1, N1Percent1, OilTemp1, OilPress1, RPMProp1;
		}
	}

	public static class FuelData
	{
		private static SharedMap map;
		public static Fields data = new Fields();
		public static void openOrCreate() { map = map ?? new SharedMap(typeof(Fields)); }
		public static void initialize() { read(); }
		public static void read() { map.Read(data); }

		public sealed class Fields
		{
			public double FuelQty1, FuelQty2, FuelFlow1;
		}
	}
}
