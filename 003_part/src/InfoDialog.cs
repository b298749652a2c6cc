/*
 * Sets two radio groups and two check boxes from four keys of one ini section, all named through
 * StringDecoder.ez, and writes the same keys back when OK is clicked. btnOk's DialogResult closes
 * the dialog after the handler returns, so every write finishes first. The constructor reads and
 * btnOk_Click writes matching ez numbers, so a change to a key or a stored value has to be made in
 * both places.
 */
using System;
using System.Windows.Forms;
using Utility;

/// <summary>
/// The HSI's settings: the side shown, the heading source, and the power: bus powered and on by
/// default. OK writes them where HsiForm.get_Settings reads them back; Cancel writes nothing.
/// </summary>
public sealed class InfoDialog : System.Windows.Forms.Form
{
	private System.Windows.Forms.GroupBox grpSide;
	private System.Windows.Forms.RadioButton rdoPilot;
	private System.Windows.Forms.RadioButton rdoCopilot;
	private System.Windows.Forms.GroupBox grpSource;
	private System.Windows.Forms.RadioButton rdoVacuum;
	private System.Windows.Forms.RadioButton rdoElectric;
	private System.Windows.Forms.RadioButton rdoAhars;
	private System.Windows.Forms.CheckBox chkBusPowered;
	private System.Windows.Forms.CheckBox chkOnByDefault;
	private System.Windows.Forms.Button btnOk;
	private System.Windows.Forms.Button btnCancel;

	public InfoDialog() {
		InitializeComponent();

		// Only the stored copilot value selects copilot. A missing key or any other text selects
		// pilot.
		rdoCopilot.Checked = IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140950)) == StringDecoder.ez(-1285140766);
		rdoPilot.Checked = !rdoCopilot.Checked;
		string source = IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140869));
		rdoVacuum.Checked = source == StringDecoder.ez(-1285140888);
		rdoElectric.Checked = source == StringDecoder.ez(-1285140899);
		// Vacuum and electric each need an exact match. A missing source, the value written for
		// AHARS, or any other text selects AHARS.
		rdoAhars.Checked = !rdoVacuum.Checked && !rdoElectric.Checked;
		chkBusPowered.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140962)) ?? true.ToString());
		chkOnByDefault.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140983)) ?? false.ToString());
	}

	private void btnOk_Click(Object Sender, EventArgs ea) {
		// The pilot side is stored as the same ez string that names the key.
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140950), rdoPilot.Checked ? StringDecoder.ez(-1285140950) : StringDecoder.ez(-1285140766));
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140869), rdoVacuum.Checked ? StringDecoder.ez(-1285140888) : rdoElectric.Checked ? StringDecoder.ez(-1285140899) : StringDecoder.ez(-1285140916));
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140962), chkBusPowered.Checked.ToString());
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140983), chkOnByDefault.Checked.ToString());
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.grpSide = new System.Windows.Forms.GroupBox();
		this.rdoPilot = new System.Windows.Forms.RadioButton();
		this.rdoCopilot = new System.Windows.Forms.RadioButton();
		this.grpSource = new System.Windows.Forms.GroupBox();
		this.rdoVacuum = new System.Windows.Forms.RadioButton();
		this.rdoElectric = new System.Windows.Forms.RadioButton();
		this.rdoAhars = new System.Windows.Forms.RadioButton();
		this.chkBusPowered = new System.Windows.Forms.CheckBox();
		this.chkOnByDefault = new System.Windows.Forms.CheckBox();
		this.btnOk = new System.Windows.Forms.Button();
		this.btnCancel = new System.Windows.Forms.Button();
		this.grpSide.SuspendLayout();
		this.grpSource.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpSide
		// 
		this.grpSide.Controls.AddRange(new System.Windows.Forms.Control[] { this.rdoPilot, this.rdoCopilot });
		this.grpSide.Location = new System.Drawing.Point(12, 12);
		this.grpSide.Name = "grpSide";
		this.grpSide.Size = new System.Drawing.Size(110, 100);
		this.grpSide.Text = "Side";
		// 
		// rdoPilot
		// 
		this.rdoPilot.Location = new System.Drawing.Point(10, 20);
		this.rdoPilot.Name = "rdoPilot";
		this.rdoPilot.Size = new System.Drawing.Size(90, 24);
		this.rdoPilot.Text = "Pilot";
		// 
		// rdoCopilot
		// 
		this.rdoCopilot.Location = new System.Drawing.Point(10, 46);
		this.rdoCopilot.Name = "rdoCopilot";
		this.rdoCopilot.Size = new System.Drawing.Size(90, 24);
		this.rdoCopilot.Text = "Copilot";
		// 
		// grpSource
		// 
		this.grpSource.Controls.AddRange(new System.Windows.Forms.Control[] { this.rdoVacuum, this.rdoElectric, this.rdoAhars });
		this.grpSource.Location = new System.Drawing.Point(130, 12);
		this.grpSource.Name = "grpSource";
		this.grpSource.Size = new System.Drawing.Size(110, 100);
		this.grpSource.Text = "Heading source";
		// 
		// rdoVacuum
		// 
		this.rdoVacuum.Location = new System.Drawing.Point(10, 20);
		this.rdoVacuum.Name = "rdoVacuum";
		this.rdoVacuum.Size = new System.Drawing.Size(90, 24);
		this.rdoVacuum.Text = "Vacuum";
		// 
		// rdoElectric
		// 
		this.rdoElectric.Location = new System.Drawing.Point(10, 46);
		this.rdoElectric.Name = "rdoElectric";
		this.rdoElectric.Size = new System.Drawing.Size(90, 24);
		this.rdoElectric.Text = "Electric";
		// 
		// rdoAhars
		// 
		this.rdoAhars.Location = new System.Drawing.Point(10, 72);
		this.rdoAhars.Name = "rdoAhars";
		this.rdoAhars.Size = new System.Drawing.Size(90, 24);
		this.rdoAhars.Text = "AHARS";
		// 
		// chkBusPowered
		// 
		this.chkBusPowered.Location = new System.Drawing.Point(12, 120);
		this.chkBusPowered.Name = "chkBusPowered";
		this.chkBusPowered.Size = new System.Drawing.Size(228, 24);
		this.chkBusPowered.Text = "Powered by the avionics bus";
		// 
		// chkOnByDefault
		// 
		this.chkOnByDefault.Location = new System.Drawing.Point(12, 146);
		this.chkOnByDefault.Name = "chkOnByDefault";
		this.chkOnByDefault.Size = new System.Drawing.Size(228, 24);
		this.chkOnByDefault.Text = "On by default";
		// 
		// btnOk
		// 
		this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnOk.Location = new System.Drawing.Point(84, 180);
		this.btnOk.Name = "btnOk";
		this.btnOk.Size = new System.Drawing.Size(75, 23);
		this.btnOk.Text = "OK";
		this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
		// 
		// btnCancel
		// 
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(165, 180);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(75, 23);
		this.btnCancel.Text = "Cancel";
		// 
		// InfoDialog
		// 
		this.AcceptButton = this.btnOk;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new System.Drawing.Size(252, 215);
		this.Controls.AddRange(new System.Windows.Forms.Control[] { this.grpSide, this.grpSource, this.chkBusPowered, this.chkOnByDefault, this.btnOk, this.btnCancel });
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "InfoDialog";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "HSI settings";
		this.TopMost = true;
		this.grpSide.ResumeLayout(false);
		this.grpSource.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	#endregion
}
