using System;
using System.IO;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Editor of the ten user command buttons of the manual command input. Each button has a name
	/// (its text) and a command; a command that holds "&lt;exe&gt;" is sent at once up to that mark,
	/// any other is copied into the input line. The file (UsrCmds.bin) holds the ten name and
	/// command pairs, written with BinaryWriter like the configuration files.
	/// </summary>
	public class UserCommandsEditor : System.Windows.Forms.Form
	{
		private const int CmdCount = 10;
		private frmMain RefMain;
		private string[] sCmdNames = new string[CmdCount];
		private string[] sCmdStrings = new string[CmdCount];
		private TextBox[] tbNames;
		private TextBox[] tbCmds;
		private Label lbName;
		private Label lbCommand;
		private Label lbExeHint;
		private Button btOK;
		private Button btCancel;

		public UserCommandsEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// set reference to the applications MainForm
		/// </summary>
		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
		}

		/// <summary>
		/// Default commands: button n is named "Cmd n" and has no command.
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < CmdCount; i++)
			{
				sCmdNames[i] = "Cmd " + (i + 1).ToString();
				sCmdStrings[i] = "";
			}
			FillFields();
		}

		public string GetCmdName(int iCmd)
		{
			return sCmdNames[iCmd];
		}

		public string GetCmdString(int iCmd)
		{
			return sCmdStrings[iCmd];
		}

		/// <summary>
		/// Loads the ten commands from FileName. A missing file leaves the commands as they are;
		/// an unreadable one is reported in the status line.
		/// </summary>
		public void LoadData(string FileName)
		{
			if (!File.Exists(FileName))
				return;
			try
			{
				using (BinaryReader BinReader = new BinaryReader(File.Open(FileName, FileMode.Open, FileAccess.Read)))
				{
					string[] names = new string[CmdCount];
					string[] cmds = new string[CmdCount];
					for (int i = 0; i < CmdCount; i++)
					{
						names[i] = BinReader.ReadString();
						cmds[i] = BinReader.ReadString();
					}
					sCmdNames = names;
					sCmdStrings = cmds;
				}
				FillFields();
			}
			catch (Exception exc)
			{
				if (RefMain != null)
					RefMain.SetStatusText("UserCommandsEditor.LoadData: " + exc.Message, "Error", SEVERITY.Error);
			}
		}

		/// <summary>
		/// Writes the ten commands to FileName; the folder is created when missing.
		/// </summary>
		public void SaveData(string FileName)
		{
			string sDir = Path.GetDirectoryName(FileName);
			if (sDir != "" && !Directory.Exists(sDir))
				Directory.CreateDirectory(sDir);
			using (BinaryWriter BinWriter = new BinaryWriter(File.Open(FileName, FileMode.Create)))
			{
				for (int i = 0; i < CmdCount; i++)
				{
					BinWriter.Write(sCmdNames[i]);
					BinWriter.Write(sCmdStrings[i]);
				}
			}
		}

		private void FillFields()
		{
			for (int i = 0; i < CmdCount; i++)
			{
				tbNames[i].Text = sCmdNames[i];
				tbCmds[i].Text = sCmdStrings[i];
			}
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < CmdCount; i++)
			{
				sCmdNames[i] = tbNames[i].Text;
				sCmdStrings[i] = tbCmds[i].Text;
			}
			DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			FillFields();
			DialogResult = DialogResult.Cancel;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCommandsEditor));
			this.lbName = new Label();
			this.lbCommand = new Label();
			this.lbExeHint = new Label();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.tbNames = new TextBox[CmdCount];
			this.tbCmds = new TextBox[CmdCount];
			this.SuspendLayout();
			resources.ApplyResources(this.lbName, "lbName");
			resources.ApplyResources(this.lbCommand, "lbCommand");
			resources.ApplyResources(this.lbExeHint, "lbExeHint");
			// The rows are laid out below each other from the first row's places in the resources.
			for (int i = 0; i < CmdCount; i++)
			{
				this.tbNames[i] = new TextBox();
				resources.ApplyResources(this.tbNames[i], "tbName");
				this.tbNames[i].Top += i * 26;
				this.tbNames[i].Name = "tbName" + (i + 1).ToString();
				this.tbCmds[i] = new TextBox();
				resources.ApplyResources(this.tbCmds[i], "tbCmd");
				this.tbCmds[i].Top += i * 26;
				this.tbCmds[i].Name = "tbCmd" + (i + 1).ToString();
				this.Controls.Add(this.tbNames[i]);
				this.Controls.Add(this.tbCmds[i]);
			}
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.Name = "btOK";
			this.btOK.Click += new EventHandler(this.btOK_Click);
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new EventHandler(this.btCancel_Click);
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lbName);
			this.Controls.Add(this.lbCommand);
			this.Controls.Add(this.lbExeHint);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.Name = "UserCommandsEditor";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
