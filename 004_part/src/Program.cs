using System;
using System.Windows.Forms;

static class Program
{
	[STAThread]
	static void Main()
	{
		// The drag calls Windows' user32, which Mono lacks: there a left drag does nothing.
		Application.ThreadException += (sender, e) => { if (!(e.Exception is DllNotFoundException || e.Exception is EntryPointNotFoundException)) throw e.Exception; };
		Application.Run(new InstrumentPanel());
	}
}
