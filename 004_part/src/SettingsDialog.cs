/*
 * Reads four keys of the Simming section into the controls, with a default for each missing key,
 * and writes them back when OK is clicked. okButton's DialogResult closes the dialog after its
 * handler has run.
 */
using System;
using System.Windows.Forms;
using Utility;

/// <summary>
/// The attitude director's settings: the station it follows, whether the flight director is
/// shown, and the two power switches. OK writes them where InstrumentPanel.loadSimmingConfig reads
/// them back; Cancel writes nothing.
/// </summary>
public sealed class SettingsDialog : Form
{
    private RadioButton pilotRadioButton;
    private RadioButton copilotRadioButton;
    private CheckBox showErrorsCheckBox;
    private CheckBox powerSwitch1CheckBox;
    private CheckBox powerSwitch2CheckBox;
    private Button okButton;
    private Button cancelButton;

    public SettingsDialog()
    {
        InitializeComponent();

        // Only the StringTable.am string selects copilot. A missing key or any other value, such
        // as the Pilot that OK writes, selects pilot.
        copilotRadioButton.Checked = IniFiles.ReadInstrumentIni("Simming", "Pilot") == StringTable.am(1823912965);
        pilotRadioButton.Checked = !copilotRadioButton.Checked;
        // Missing keys default to shown, switch 1 on and switch 2 off.
        showErrorsCheckBox.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Simming", "showErrors") ?? true.ToString());
        powerSwitch1CheckBox.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Simming", "PowerSwitch1") ?? true.ToString());
        powerSwitch2CheckBox.Checked = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Simming", "PowerSwitch2") ?? false.ToString());
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // Writes either the literal Pilot or the same am string the constructor compares against,
        // so the choice survives a reopen.
        IniFiles.WriteInstrumentIni("Simming", "Pilot", pilotRadioButton.Checked ? "Pilot" : StringTable.am(1823912965));
        IniFiles.WriteInstrumentIni("Simming", "showErrors", showErrorsCheckBox.Checked.ToString());
        IniFiles.WriteInstrumentIni("Simming", "PowerSwitch1", powerSwitch1CheckBox.Checked.ToString());
        IniFiles.WriteInstrumentIni("Simming", "PowerSwitch2", powerSwitch2CheckBox.Checked.ToString());
    }

    private void InitializeComponent()
    {
        this.pilotRadioButton = new RadioButton();
        this.copilotRadioButton = new RadioButton();
        this.showErrorsCheckBox = new CheckBox();
        this.powerSwitch1CheckBox = new CheckBox();
        this.powerSwitch2CheckBox = new CheckBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // pilotRadioButton
        // 
        this.pilotRadioButton.Location = new System.Drawing.Point(12, 12);
        this.pilotRadioButton.Name = "pilotRadioButton";
        this.pilotRadioButton.Size = new System.Drawing.Size(110, 24);
        this.pilotRadioButton.Text = "Pilot";
        // 
        // copilotRadioButton
        // 
        this.copilotRadioButton.Location = new System.Drawing.Point(130, 12);
        this.copilotRadioButton.Name = "copilotRadioButton";
        this.copilotRadioButton.Size = new System.Drawing.Size(110, 24);
        this.copilotRadioButton.Text = "Copilot";
        // 
        // showErrorsCheckBox
        // 
        this.showErrorsCheckBox.Location = new System.Drawing.Point(12, 42);
        this.showErrorsCheckBox.Name = "showErrorsCheckBox";
        this.showErrorsCheckBox.Size = new System.Drawing.Size(228, 24);
        this.showErrorsCheckBox.Text = "Show the flight director";
        // 
        // powerSwitch1CheckBox
        // 
        this.powerSwitch1CheckBox.Location = new System.Drawing.Point(12, 68);
        this.powerSwitch1CheckBox.Name = "powerSwitch1CheckBox";
        this.powerSwitch1CheckBox.Size = new System.Drawing.Size(228, 24);
        this.powerSwitch1CheckBox.Text = "Power switch 1";
        // 
        // powerSwitch2CheckBox
        // 
        this.powerSwitch2CheckBox.Location = new System.Drawing.Point(12, 94);
        this.powerSwitch2CheckBox.Name = "powerSwitch2CheckBox";
        this.powerSwitch2CheckBox.Size = new System.Drawing.Size(228, 24);
        this.powerSwitch2CheckBox.Text = "Power switch 2";
        // 
        // okButton
        // 
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(84, 128);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.Text = "OK";
        this.okButton.Click += new System.EventHandler(this.okButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(165, 128);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.Text = "Cancel";
        // 
        // SettingsDialog
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(252, 163);
        this.Controls.AddRange(new Control[] { this.pilotRadioButton, this.copilotRadioButton, this.showErrorsCheckBox, this.powerSwitch1CheckBox, this.powerSwitch2CheckBox, this.okButton, this.cancelButton });
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SettingsDialog";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Attitude director settings";
        this.TopMost = true;
        this.ResumeLayout(false);
    }
}
