// Stand-in for the model of the PerpetuumSoft Instrumentation library, which no registry serves:
// only the members that the four instruments call, written from those calls. An instrument is
// read from a plain text definition, one element a line: Type Name X Y Width Height [Group],
// in the unzoomed face's pixels. The last field names the element, a group or any other, that it
// sits in and that comes before it: a hidden element hides what sits in it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace PerpetuumSoft.Instrumentation.Model
{
	public class Instrument
	{
		internal readonly List<Element> elements = new List<Element>();
		// What GetElementAt answers where no element is hit.
		internal readonly Element root;
		internal Action changed;

		internal Instrument(string definition)
		{
			root = new Element { Name = string.Empty, Instrument = this };
			foreach (string line in definition.Split('\n'))
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 6)
				{
					continue;
				}
				Element element = Create(parts[0]);
				element.Name = parts[1];
				element.Instrument = this;
				int[] box = parts.Skip(2).Take(4).Select(part => int.Parse(part, CultureInfo.InvariantCulture)).ToArray();
				element.Bounds = new Rectangle(box[0], box[1], box[2], box[3]);
				element.Group = parts.Length > 6 ? GetObject(parts[6]) : null;
				elements.Add(element);
			}
		}

		private static Element Create(string type)
		{
			switch (type)
			{
				case "Element": return new Element();
				case "Group": return new Group();
				case "Slider": return new Slider();
				case "Needle": return new Needle();
				case "Label": return new Label();
				case "Digits": return new Specialized.Digits();
				default: throw new FormatException("Unknown element type " + type);
			}
		}

		/// <summary>The element of that name, or null.</summary>
		public Element GetObject(string name)
		{
			return elements.FirstOrDefault(element => element.Name == name);
		}

		/// <summary>Repaints the widget that shows the instrument.</summary>
		public void Recalculate()
		{
			changed?.Invoke();
		}
	}

	public class Element
	{
		private bool visible = true;
		internal Rectangle Bounds;
		internal Element Group;

		public string Name { get; internal set; }
		public Instrument Instrument { get; internal set; }

		public bool Visible
		{
			get { return visible; }
			set { Change(ref visible, value); }
		}

		// Visible, and so is every element around it.
		internal bool Shown
		{
			get { return visible && (Group == null || Group.Shown); }
		}

		internal virtual string Display
		{
			get { return Name; }
		}

		protected void Change<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				Instrument.Recalculate();
			}
		}
	}

	public class Group : Element
	{
	}

	public class Needle : Element
	{
	}

	public class Slider : Element
	{
		private double value;

		public double Value
		{
			get { return value; }
			set { Change(ref this.value, value); }
		}

		internal override string Display
		{
			get { return Name + " " + value.ToString("0.##", CultureInfo.InvariantCulture); }
		}
	}

	public class Label : Element
	{
		private string text = string.Empty;

		public string Text
		{
			get { return text; }
			set { Change(ref text, value); }
		}

		internal override string Display
		{
			get { return Name + " " + text; }
		}
	}
}

namespace PerpetuumSoft.Instrumentation.Model.Specialized
{
	public class Digits : Label
	{
	}
}
