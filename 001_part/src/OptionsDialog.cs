/*
 * Loads three instrument-ini values into the controls when the dialog is built, and writes the
 * same three keys back in one pass when OK is accepted. All section and key names come from
 * StringTable.es. The constructor reads and btn_ok_Click writes the same key numbers, so a change
 * to a key has to be made in both places.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Utility;

/// <summary>
/// The transponder's options: the preset code that the VFR button loads, the simulator's or the
/// local elapsed timer, and the date order. OK writes them where IndicatorForm reads them back;
/// Cancel writes nothing. OK refuses a preset of one to four characters, the lengths that the form
/// parses, unless each is a transponder digit 0 to 7.
/// </summary>
public sealed class OptionsDialog : System.Windows.Forms.Form
{
	private System.Windows.Forms.Label lbl_presetCode;
	private System.Windows.Forms.TextBox txt_presetCode;
	private System.Windows.Forms.CheckBox chk_simElapsedTimer;
	private System.Windows.Forms.RadioButton rdo_dayMonth;
	private System.Windows.Forms.RadioButton rdo_monthDay;
	private System.Windows.Forms.Button btn_ok;
	private System.Windows.Forms.Button btn_cancel;

	public OptionsDialog()
	{
		this.InitializeComponent();
		txt_presetCode.Text = IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239596)) ?? StringTable.es(-301239662);
		chk_simElapsedTimer.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239582)) ?? true.ToString());
		// Any stored date order other than the es(-301239673) string selects day/month, and so
		// does a missing key.
		rdo_monthDay.Checked = IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239555)) == StringTable.es(-301239673);
		rdo_dayMonth.Checked = !rdo_monthDay.Checked;
	}

	private void btn_ok_Click(object sender, EventArgs e)
	{
		// Example: 1280 is refused for its 8 and the dialog stays open, while 7000 passes. An
		// empty box skips the check and is written as empty.
		if (txt_presetCode.Text.Length >= 1 && txt_presetCode.Text.Length <= 4 && txt_presetCode.Text.Any(digit => digit < '0' || digit > '7'))
		{
			MessageBox.Show(this, "A preset code takes only the digits 0 to 7.", this.Text);
			return;
		}
		IniFiles.WriteInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239596), txt_presetCode.Text);
		IniFiles.WriteInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239582), chk_simElapsedTimer.Checked.ToString());
		IniFiles.WriteInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239555), rdo_monthDay.Checked ? StringTable.es(-301239673) : StringTable.es(-301239672));
		// btn_ok has no DialogResult of its own, so setting it here is what closes the dialog, and
		// only after all three writes have run.
		this.DialogResult = System.Windows.Forms.DialogResult.OK;
	}

	private void InitializeComponent()
	{
		this.lbl_presetCode = new System.Windows.Forms.Label();
		this.txt_presetCode = new System.Windows.Forms.TextBox();
		this.chk_simElapsedTimer = new System.Windows.Forms.CheckBox();
		this.rdo_dayMonth = new System.Windows.Forms.RadioButton();
		this.rdo_monthDay = new System.Windows.Forms.RadioButton();
		this.btn_ok = new System.Windows.Forms.Button();
		this.btn_cancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		//
		// lbl_presetCode
		//
		this.lbl_presetCode.Location = new System.Drawing.Point(12, 15);
		this.lbl_presetCode.Name = "lbl_presetCode";
		this.lbl_presetCode.Size = new System.Drawing.Size(100, 20);
		this.lbl_presetCode.Text = "Preset code";
		//
		// txt_presetCode
		//
		this.txt_presetCode.Location = new System.Drawing.Point(120, 12);
		this.txt_presetCode.Name = "txt_presetCode";
		this.txt_presetCode.Size = new System.Drawing.Size(120, 20);
		//
		// chk_simElapsedTimer
		//
		this.chk_simElapsedTimer.Location = new System.Drawing.Point(12, 40);
		this.chk_simElapsedTimer.Name = "chk_simElapsedTimer";
		this.chk_simElapsedTimer.Size = new System.Drawing.Size(228, 24);
		this.chk_simElapsedTimer.Text = "Use the simulator's elapsed timer";
		//
		// rdo_dayMonth
		//
		this.rdo_dayMonth.Location = new System.Drawing.Point(12, 70);
		this.rdo_dayMonth.Name = "rdo_dayMonth";
		this.rdo_dayMonth.Size = new System.Drawing.Size(110, 24);
		this.rdo_dayMonth.Text = "Day/month";
		//
		// rdo_monthDay
		//
		this.rdo_monthDay.Location = new System.Drawing.Point(130, 70);
		this.rdo_monthDay.Name = "rdo_monthDay";
		this.rdo_monthDay.Size = new System.Drawing.Size(110, 24);
		this.rdo_monthDay.Text = "Month/day";
		//
		// btn_ok
		//
		this.btn_ok.Location = new System.Drawing.Point(84, 104);
		this.btn_ok.Name = "btn_ok";
		this.btn_ok.Size = new System.Drawing.Size(75, 23);
		this.btn_ok.Text = "OK";
		this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
		//
		// btn_cancel
		//
		this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btn_cancel.Location = new System.Drawing.Point(165, 104);
		this.btn_cancel.Name = "btn_cancel";
		this.btn_cancel.Size = new System.Drawing.Size(75, 23);
		this.btn_cancel.Text = "Cancel";
		//
		// OptionsDialog
		//
		this.AcceptButton = this.btn_ok;
		this.CancelButton = this.btn_cancel;
		this.ClientSize = new System.Drawing.Size(252, 139);
		this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl_presetCode, this.txt_presetCode, this.chk_simElapsedTimer, this.rdo_dayMonth, this.rdo_monthDay, this.btn_ok, this.btn_cancel });
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "OptionsDialog";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Transponder options";
		this.TopMost = true;
		this.ResumeLayout(false);
	}
}
