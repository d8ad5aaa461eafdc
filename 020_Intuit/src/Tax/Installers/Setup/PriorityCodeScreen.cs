/*
 * Installer screen that asks for a priority code, checks it against codes listed in a config file,
 * and stores the result as installer variables. The constructor pulls the registry variable that
 * supplies the default code and throws if it is absent. On Next, the file codes are read and the
 * first one becomes the fallback. The entered text is then validated into sPCode and written back
 * to the owner before the base class moves on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
namespace Intuit.Tax.Installers.Setup {
  public class PriorityCodeScreen : InstallerScreen {
	private String sPCode = null;
	private String pCodeRegKey = null;
	private String pCodeName = null;

	private IContainer components = null;
	private TextBox mPriorityCode;
	private TransparentLabel m_priorityCodeTitle;
	private Label label1;
	private PictureBox pictureBox1;
	private Label label2;

	public String SPCode {
	  get { return sPCode;  }
	  set { sPCode = value; }
	}

	/// <summary>
	/// Replaced in the constructor by the registry variable's value, and again on Next by the first
	/// line of the code file.
	/// </summary>
	string DefPCode = "1234567890";
	const string pCodeFile = "pcodes.txt";
	string pCodeVarName = "PriorityCode";
	const String pCodeCookie = "PriorityCode";
	const String pCodeConfirmation = "PriorityCode Confirmation";

	public PriorityCodeScreen(IInstallerScreenOwner owner, string name, string prev, string next)
	  : base(owner, name, prev, next) {
		  // The variable must exist; otherwise InstallerException is thrown before
		  // InitializeComponent runs.
		  var pc = (RegistryVariable)((IInstallerDataDictionary)owner).getInstallVariableForKey<RegistryVariable>(pCodeVarName);
	  if (pc != null) {
		DefPCode = pc.Value.ToString();
		this.pCodeRegKey = "SOFTWARE\\" + pc.SubKey.ToString();
		this.pCodeName = pc.Name.ToString();
	  } else {
		String errorMsg = "Priority Code Registry Variable does not exist!";
		System.Diagnostics.Trace.WriteLine(errorMsg);
		throw new InstallerException(errorMsg);
	  }
	  InitializeComponent();
	}

	private void textBox1_TextChanged(object sender, EventArgs e) {

	}

	protected override void nextButton_Click(object sender, EventArgs e) {
	  List<string> codes = readPCodeFile();
	  if (codes != null && codes.Count > 0) {
		// The first file line overrides the registry default as the fallback for an invalid entry.
		DefPCode = codes.ElementAt<string> (0);
	  }
	  // Must run before writePCodeVariable, which publishes whatever sPCode holds.
	  ensureValidPCode(mPriorityCode.Text, codes);
	  writePCodeVariable();
	  base.nextButton_Click(sender, e);
	}
  
	// Read in all codes
	public List<String> readPCodeFile(String PCodeFile = pCodeFile) {
	  String realPCodeFile = ApplicationUtils.getConfigFilePath(PCodeFile);

	  List<string> lines = null;
	  System.IO.StreamReader sr = null;
	  try {
		if (System.IO.File.Exists(realPCodeFile)) {
		  lines = new List<string>();
		} else {
		  // Application.Exit only requests shutdown, so null is returned and callers fall back to
		  // DefPCode.
		  MessageBox.Show("Priority code file does not exist!  This is a BAD build");
		  Application.Exit();
		  return null;
		}
		sr = new System.IO.StreamReader(realPCodeFile); // get all of the lines
		// The do-while always reads once, so an empty file yields a list holding one null entry.
		do {
		  string entry = sr.ReadLine();
		  lines.Add(entry);
		} while (sr.Peek() != -1);

	  } catch (System.IO.IOException) {
		// The list read so far is still returned.
		ApplicationUtils.WriteLiteLog("Priority code file has been tampered with and cannot be read via stream!");
	  } finally {
		if (sr != null)
		  sr.Close();
	  }
	  return lines;
	}

	// Make sure that we have a valid pCode, if not, use DefPCode
	public void ensureValidPCode(String pCode, List<String> pCodes) {
	  bool isNum = true;
	  bool isPCode = true;
	  double retNum;
	  try {
		isNum = Double.TryParse(pCode, out retNum);
	  } catch (Exception) {
		isNum = false;
	  }
	  
	  // Check to see if priority code is part of text file values
	  // Check to see if it is empty
	  // Check to see if value is a number
	  if (pCode != null) {
		pCode = pCode.Trim();
		// Example: " 0123456789 " trims to ten numeric characters and is kept only if that exact
		// line is in the file; "12345" fails the length check and becomes DefPCode.
		if (pCode.Length != 10 || !isNum || pCodes == null || pCodes.Count == 0  || !pCodes.Contains(pCode)) {
		  isPCode = false;
		}
	  }
	  if (pCode == null || isPCode == false) {
		pCode = DefPCode;
	  }
	  this.sPCode = pCode;
	}

	public void writePCodeVariable() {
	  var pc = (RegistryVariable)((IInstallerDataDictionary)Owner).getInstallVariableForKey<RegistryVariable>(pCodeVarName);
	  pc.Value = sPCode;
	  // A separate confirmation variable is stored so pCodeVarExists can detect that a code was
	  // written.
	  var pci = new InstallVariable(pCodeConfirmation, sPCode);
	  this.Owner.setInstallVariableForKey(pCodeConfirmation, pci);
	  this.Owner.setInstallVariableForKey(pCodeVarName, pc);
	}

	public bool pCodeVarExists() {
	  return ((IInstallerDataDictionary)Owner).getInstallVariableForKey<InstallVariable>(pCodeConfirmation) != null;
	}

	protected override void Dispose(bool disposing) {
	  if (disposing && components != null) {
		components.Dispose();
	  }
	  base.Dispose(disposing);
	}

	private void InitializeComponent() {
	  this.m_priorityCodeTitle = new TransparentLabel();
	  this.mPriorityCode = new TextBox();
	  this.label1 = new Label();
	  this.pictureBox1 = new PictureBox();
	  this.label2 = new Label();
	  this.m_buttonAreaBackground.SuspendLayout();
	  this.m_screenContentPanel.SuspendLayout();
	  ((ISupportInitialize)(this.pictureBox1)).BeginInit();
	  this.SuspendLayout();
	  //
	  // m_screenContentPanel
	  //
	  this.m_screenContentPanel.Controls.Add(this.label2);
	  this.m_screenContentPanel.Controls.Add(this.label1);
	  this.m_screenContentPanel.Controls.Add(this.m_priorityCodeTitle);
	  this.m_screenContentPanel.Controls.Add(this.mPriorityCode);
	  this.m_screenContentPanel.Controls.Add(this.pictureBox1);
	  //
	  // m_priorityCodeTitle
	  //
	  this.m_priorityCodeTitle.AutoSize = true;
	  this.m_priorityCodeTitle.BackColor = Color.Transparent;
	  this.m_priorityCodeTitle.Font = FontManager.Instance.GetUIFont("Arial", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
	  this.m_priorityCodeTitle.ForeColor = Color.FromArgb(0, 57, 166);
	  this.m_priorityCodeTitle.Location = new Point(82, 38);
	  this.m_priorityCodeTitle.Name = "m_priorityCodeTitle";
	  this.m_priorityCodeTitle.Size = new Size(246, 25);
	  this.m_priorityCodeTitle.TabIndex = 35;
	  this.m_priorityCodeTitle.Text = "Enter Your Priority Code";
	  this.m_priorityCodeTitle.TransparentBackColor = Color.Transparent;
	  //
	  // mPriorityCode
	  //
	  this.mPriorityCode.BackColor = Color.WhiteSmoke;
	  this.mPriorityCode.Location = new Point(340, 189);
	  this.mPriorityCode.MaxLength = 20;
	  this.mPriorityCode.Name = "mPriorityCode";
	  this.mPriorityCode.Size = new Size(194, 20);
	  this.mPriorityCode.TabIndex = 0;
	  this.mPriorityCode.TextChanged += new EventHandler(this.textBox1_TextChanged);
	  //
	  // label1
	  //
	  this.label1.AutoSize = true;
	  this.label1.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
	  this.label1.Location = new Point(84, 74);
	  this.label1.Name = "label1";
	  this.label1.Size = new Size(512, 16);
	  this.label1.TabIndex = 36;
	  this.label1.Text = "Find your 10 digit Priority Code in the e-mail sent to you and enter it into the box below.";
	  //
	  // pictureBox1
	  //
	  this.pictureBox1.Image = Properties.Resources.ty11_priorityCode_wrapper;
	  this.pictureBox1.Location = new Point(87, 107);
	  this.pictureBox1.Name = "pictureBox1";
	  this.pictureBox1.Size = new Size(256, 223);
	  this.pictureBox1.TabIndex = 37;
	  this.pictureBox1.TabStop = false;
	  //
	  // label2
	  //
	  this.label2.AutoSize = true;
	  this.label2.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	  this.label2.Location = new Point(337, 169);
	  this.label2.Name = "label2";
	  this.label2.Size = new Size(95, 16);
	  this.label2.TabIndex = 38;
	  this.label2.Text = "Priority Code:";
	  //
	  // PriorityCodeScreen
	  //
	  this.Name = "PriorityCodeScreen";
	  this.AutoScaleDimensions = new SizeF(96F, 96F);
	  this.AutoScaleMode = AutoScaleMode.Dpi;
	  this.m_buttonAreaBackground.ResumeLayout(false);
	  this.m_buttonAreaBackground.PerformLayout();
	  this.m_screenContentPanel.ResumeLayout(false);
	  this.m_screenContentPanel.PerformLayout();
	  ((ISupportInitialize)(this.pictureBox1)).EndInit();
	  this.ResumeLayout(false);
	}
  }
}
