/*
 * Swaps which build of a component suite's assemblies is in use, and keeps the IDE toolboxes and
 * the GAC in step with that choice. On load, a worker thread prepares the IDE automation objects
 * and toolboxes while a modal initialize dialog waits. The form then lists the available assembly
 * versions from the install folder and the registry, and selects either the saved version or the
 * highest one. Each change of version, configuration or framework radio reloads a DataTable of
 * component assemblies from registry keys and decides which options are enabled. OK copies
 * prebuilt or freshly rebuilt assemblies into a public bin folder, refreshes the toolbox tabs,
 * reinstalls the DLLs into the GAC and saves the choices; fields such as BinPath, precompiledDir,
 * ProdBinPath, rootKey and table carry state between these steps.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using EnvDTE;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using AppDomainAssemblyLoader;
using Process = System.Diagnostics.Process;
using Thread = System.Threading.Thread;


namespace DraveTo
{
	/// <summary>
	/// Main dialog of the assembly manager.
	/// </summary>
	[ToolboxItem(true)]
	public partial class SwapUtilityDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set from the single command-line argument in Main.
		/// </summary>
		bool SafeMode;
		/// <summary>
		/// Becomes true once FillComponentGrid meets a component key marked as having no helper
		/// assemblies, and no shown code sets it back to false; ConfigCheckChanged uses it to
		/// decide whether the user build radios are enabled.
		/// </summary>
		private bool buildOptionAvailable = false;
		private bool compilerAccessComplete = false;
		/// <summary>
		/// Scans every process on the local machine for one named devenv that owns a main window,
		/// so windowless devenv processes are ignored. At the first match it shows a message and
		/// stops scanning. Main and On_Ok both call it, so no work starts while the IDE is open.
		/// </summary>
		internal static bool IsDevEnvRunning()
		{
			bool result = false;
			foreach( Process process in Process.GetProcesses(Environment.MachineName) )
			{
				if( process.MainWindowHandle != IntPtr.Zero && process.ProcessName == "devenv")
				{
					result = true;
					MessageBox.Show("An instance of VS .Net has been detected. Please close VS .Net before using Syncfusion's Assembly Manager.");
					break;
				}
			}
			return result;
		}

		
		/// <summary>
		/// Windows Forms dialogs and the COM automation objects from EnvDTE need a single-threaded
		/// apartment on the main thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Any exception that escapes the dialog is written in full to a log beside the
			// executable, and the user is told where to find it.
			try
			{
				if (!IsDevEnvRunning())
				{
					SwapUtilityDlg frm = new SwapUtilityDlg();
					// Only an argument list of exactly one item is inspected: "/safe" sets
					// SafeMode and anything else clears it. With zero or several arguments
					// SafeMode keeps its default of false.
					if(args != null && args.Length == 1)
						if(args[0] == "/safe")
							frm.SafeMode = true;
						else
							frm.SafeMode = false;
					// ShowDialog runs the form's own message loop, so no Application.Run is
					// needed.
					frm.ShowDialog();
				}
				else
					Application.Exit();
			}
			catch (Exception e)
			{
				// File.CreateText overwrites any log left by an earlier failure.
				StreamWriter sw = File.CreateText(Application.StartupPath + "\\assemblymanager_error.log");
				sw.Write(e.ToString());
				sw.Close();
				MessageBox.Show("Assembly Manager has experience an unexpected error. A log of this error has been placed at " 
					+ Application.StartupPath + "\\assemblymanager_error.log" 
					+ "\n\nIf the problem persists, please send this log file to support@vendor.example");
				Application.Exit();
			}
		}

		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button OK;
		/// <summary>
		/// Per-product flags, filled by GetComponentInstallStatus and read by SetupProductGrid;
		/// bCommonInstalled is raised whenever any product key is found, so the shared components
		/// are listed with every product.
		/// </summary>
		private bool bChartInstalled = false;
		private bool bCommonInstalled = false;
		private bool bEditInstalled = false;
		private bool bGridInstalled = false;
		private bool bToolsInstalled = false;
		private bool bDiagramInstalled = false;
		private bool bGroupingInstalled = false;
		private bool bGridGroupingInstalled = false;
		private bool bExcelRWInstalled = false;
		private bool bProductInstalled = false;
		private System.Windows.Forms.Panel panel1;
		private int currentRow;
		/// <summary>
		/// Relative product bin folder. Each Setup method sets it just before FillComponentGrid,
		/// which stamps the current value into every row it adds.
		/// </summary>
		private string ProdBinPath;
		/// <summary>
		/// Starts as the relative "\Assemblies" from SetupProductGrid. On_Ok replaces it with the
		/// registry's public assemblies folder, or puts the install directory in front of it.
		/// UpdateGAC then enumerates the result.
		/// </summary>
		private string BinPath;
		/// <summary>
		/// Relative folder name, reset by SetupProductGrid. On_Ok puts the selected version's root
		/// path in front of it and appends the version folder and, for newer layouts, the framework
		/// folder.
		/// </summary>
		private string precompiledDir;
		private string installDir;
		private string publicPath;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label UpdateText;
		private System.Windows.Forms.CheckBox RebuildChkBx;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton UserDebugRadio;
		private System.Windows.Forms.RadioButton UserReleaseRadio;
		private System.Windows.Forms.RadioButton PrebuiltRadio;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton DotNet2002Radio;
		private System.Windows.Forms.RadioButton DotNet2003Radio;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.CheckBox Update2002Toolbox;
		private System.Windows.Forms.CheckBox Update2003Toolbox;
		private System.Windows.Forms.GroupBox groupBox1;
		// ComboBox for Essential studio version selection.
		private System.Windows.Forms.ComboBox configCombo;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		// Private variable holding the Initialize dialog.
		Initialize initDlg;
		// Private variable to identify the availability of V 1.0 in the system.
		bool dotnet2002available;
		// Private variable to identify the availability of V 1.1 in the system.
		bool dotnet2003available;
		// Private variable which is used to identify, whether the selected version has changed its directory structure.
		bool postStructureChangeVersion;
		// Private variable to identify the file modification
		bool fileModified;
		// .NET Version available.
		string DotNetVersion;
		/// <summary>Indicates the src release of Essential studio exists.</summary>
		bool srcInstalled;
		// RootKey where essential studio installed path obtained.
		RegistryKey rootKey;
		// Data Table used to manage the Essential studio.
		DataTable table;
		// Variable used to highest version.
		string highVer;

		public SwapUtilityDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowInitializeDlg()
		{
		}
		/// <summary>
		/// Delegate type used to marshal CloseInitializeDlg onto the UI thread through Invoke.
		/// </summary>
		public delegate void initDlgHandler();

		// Private method to close the Initialze dialog.
		private void CloseInitializeDlg()
		{
			// Must run on the thread that owns initDlg; it is reached only through the Invoke in
			// ShowInitDlgByThread.
			initDlg.Close();
		}

		// Helper method to display the Initialize dialog
		internal void ShowInitDlgByThread()
		{
			// Runs on the worker thread started by SwapUtilityDlg_Load. SetToolbox reads dte and
			// dte2003, so it comes after SetupCompilerAccess.
			SetupCompilerAccess();
			SetToolbox();
			initDlgHandler dlgHandler = new initDlgHandler(CloseInitializeDlg);
			// Invoke blocks until the close delegate has run on the UI thread.
			this.Invoke(dlgHandler);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
			try
			{
				// On_Ok calls Quit on both automation objects before closing the form, so a second
				// Quit here can throw; the empty catches keep disposal going.
				if (dte != null)
					dte.Quit();
			}
			catch
			{
			}
			try
			{
				if (dte2003 != null)
					dte2003.Quit();
			}
			catch
			{
			}
		}



		#region Essential studio codes

		/// <summary>private variable  to hold the component collection.</summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Automation objects for the 2002 and 2003 IDEs. SetToolbox and UpdateToolbox use them
		/// only when the matching available flag is set.
		/// </summary>
		EnvDTE._DTE dte = null;
		EnvDTE._DTE dte2003 = null;
		EnvDTE.ToolBox toolBox = null;
		EnvDTE.ToolBox toolBox2003 = null;

		/// <summary>
		/// Cached toolbox tabs. When one of these is null, UpdateToolbox looks up or creates the
		/// tab on each call.
		/// </summary>
		EnvDTE.ToolBoxTab syncTab = null;
		EnvDTE.ToolBoxTab syncTab2003 = null;
		#region Essential studio InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SwapUtilityDlg));
			this.Cancel = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.configCombo = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.UserDebugRadio = new System.Windows.Forms.RadioButton();
			this.UserReleaseRadio = new System.Windows.Forms.RadioButton();
			this.PrebuiltRadio = new System.Windows.Forms.RadioButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.DotNet2002Radio = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.DotNet2003Radio = new System.Windows.Forms.RadioButton();
			this.Update2002Toolbox = new System.Windows.Forms.CheckBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.UpdateText = new System.Windows.Forms.Label();
			this.Update2003Toolbox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// Cancel
			// 
			this.Cancel.Location = new System.Drawing.Point(354, 216);
			this.Cancel.Name = "Cancel";
			this.Cancel.TabIndex = 3;
			this.Cancel.Text = "&Cancel";
			this.Cancel.Click += new System.EventHandler(this.On_Cancel);
			// 
			// OK
			// 
			this.OK.Location = new System.Drawing.Point(242, 216);
			this.OK.Name = "OK";
			this.OK.TabIndex = 2;
			this.OK.Text = "&Ok";
			this.OK.Click += new System.EventHandler(this.On_Ok);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label3,
																				 this.configCombo,
																				 this.panel2,
																				 this.panel3});
			this.panel1.Location = new System.Drawing.Point(16, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(408, 96);
			this.panel1.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "Assembly Version";
			// 
			// configCombo
			// 
			this.configCombo.Location = new System.Drawing.Point(8, 24);
			this.configCombo.Name = "configCombo";
			this.configCombo.Size = new System.Drawing.Size(121, 21);
			this.configCombo.TabIndex = 0;
			this.configCombo.Text = "comboBox1";
			this.configCombo.SelectedIndexChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1,
																				 this.UserDebugRadio,
																				 this.UserReleaseRadio,
																				 this.PrebuiltRadio});
			this.panel2.Location = new System.Drawing.Point(136, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(128, 100);
			this.panel2.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Configuration";
			// 
			// UserDebugRadio
			// 
			this.UserDebugRadio.Location = new System.Drawing.Point(16, 16);
			this.UserDebugRadio.Name = "UserDebugRadio";
			this.UserDebugRadio.TabIndex = 1;
			this.UserDebugRadio.Text = "User Debug";
			this.UserDebugRadio.CheckedChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// UserReleaseRadio
			// 
			this.UserReleaseRadio.Location = new System.Drawing.Point(16, 40);
			this.UserReleaseRadio.Name = "UserReleaseRadio";
			this.UserReleaseRadio.TabIndex = 2;
			this.UserReleaseRadio.Text = "User Release";
			this.UserReleaseRadio.CheckedChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// PrebuiltRadio
			// 
			this.PrebuiltRadio.Checked = true;
			this.PrebuiltRadio.Location = new System.Drawing.Point(16, 64);
			this.PrebuiltRadio.Name = "PrebuiltRadio";
			this.PrebuiltRadio.TabIndex = 3;
			this.PrebuiltRadio.TabStop = true;
			this.PrebuiltRadio.Text = "Default Prebuilt";
			this.PrebuiltRadio.CheckedChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.DotNet2002Radio,
																				 this.label2,
																				 this.DotNet2003Radio});
			this.panel3.Location = new System.Drawing.Point(280, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(120, 100);
			this.panel3.TabIndex = 7;
			// 
			// DotNet2002Radio
			// 
			this.DotNet2002Radio.Checked = true;
			this.DotNet2002Radio.Location = new System.Drawing.Point(8, 16);
			this.DotNet2002Radio.Name = "DotNet2002Radio";
			this.DotNet2002Radio.Size = new System.Drawing.Size(120, 24);
			this.DotNet2002Radio.TabIndex = 5;
			this.DotNet2002Radio.TabStop = true;
			this.DotNet2002Radio.Text = "1.0 (VS.Net 2002)";
			this.DotNet2002Radio.CheckedChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Framework Version";
			// 
			// DotNet2003Radio
			// 
			this.DotNet2003Radio.Location = new System.Drawing.Point(8, 40);
			this.DotNet2003Radio.Name = "DotNet2003Radio";
			this.DotNet2003Radio.Size = new System.Drawing.Size(120, 24);
			this.DotNet2003Radio.TabIndex = 6;
			this.DotNet2003Radio.Text = "1.1 (VS.Net 2003)";
			this.DotNet2003Radio.CheckedChanged += new System.EventHandler(this.ConfigCheckChanged);
			// 
			// Update2002Toolbox
			// 
			this.Update2002Toolbox.Checked = true;
			this.Update2002Toolbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Update2002Toolbox.Location = new System.Drawing.Point(16, 40);
			this.Update2002Toolbox.Name = "Update2002Toolbox";
			this.Update2002Toolbox.Size = new System.Drawing.Size(176, 24);
			this.Update2002Toolbox.TabIndex = 8;
			this.Update2002Toolbox.Text = "Update VS.Net 2002 Toolbox";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(21, 176);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(629, 24);
			this.progressBar1.TabIndex = 5;
			// 
			// UpdateText
			// 
			this.UpdateText.Location = new System.Drawing.Point(21, 160);
			this.UpdateText.Name = "UpdateText";
			this.UpdateText.Size = new System.Drawing.Size(629, 16);
			this.UpdateText.TabIndex = 6;
			// 
			// Update2003Toolbox
			// 
			this.Update2003Toolbox.Checked = true;
			this.Update2003Toolbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Update2003Toolbox.Location = new System.Drawing.Point(16, 64);
			this.Update2003Toolbox.Name = "Update2003Toolbox";
			this.Update2003Toolbox.Size = new System.Drawing.Size(176, 24);
			this.Update2003Toolbox.TabIndex = 9;
			this.Update2003Toolbox.Text = "Update VS.Net 2003 Toolbox";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.Update2003Toolbox,
																					this.Update2002Toolbox});
			this.groupBox1.Location = new System.Drawing.Point(463, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 136);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Synchronize Toolbox?";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel1});
			this.groupBox2.Location = new System.Drawing.Point(7, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(440, 136);
			this.groupBox2.TabIndex = 11;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Select Assembly Version, Configuration, and Framework Version";
			// 
			// SwapUtilityDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(670, 243);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.UpdateText,
																		  this.progressBar1,
																		  this.OK,
																		  this.Cancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "SwapUtilityDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Syncfusion Assembly Manager";
			this.Load += new System.EventHandler(this.SwapUtilityDlg_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region SetupProductGrid function

		/// <summary>
		///  Method used to get the assembly information and fill the table.
		/// </summary>
		private void SetupProductGrid(string regUrl)
		{
			// Rebuilds the table from scratch and resets the relative path fields, so a new
			// selection never keeps rows or path suffixes from an earlier one. The order of the
			// Setup calls sets the row order: shared components come first and chart comes last.
			precompiledDir = "\\PreCompiledAssemblies\\";
			BinPath = "\\Assemblies";
			table = new DataTable();
			table.Columns.Add("name");
			table.Columns.Add("helper");
			table.Columns.Add("prodBinPath");


			if (bCommonInstalled)
				SetupCommon(regUrl);
			if (bEditInstalled)
				SetupEdit(regUrl);
			if (bGridInstalled)
				SetupGrid(regUrl);
			if (bToolsInstalled)
				SetupTools(regUrl);
			if (bDiagramInstalled)
				SetupDiagram(regUrl);
			if (bGroupingInstalled)
				SetupGrouping(regUrl);
			if (bGridGroupingInstalled)
				SetupGridGrouping(regUrl);
			if (bExcelRWInstalled)
				SetupExcelRW(regUrl);
			if (bChartInstalled)
				SetupChart(regUrl);
		}

		/// <summary>
		/// Method used to fill the table with the chart related infomation.
		/// </summary>
		private void SetupChart(string regUrl)
		{
			ProdBinPath = "\\Chart\\Bin";
			// fill the datatable
			FillComponentGrid(regUrl + "\\Chart\\Components" , ref currentRow);
		}

		/// <summary>
		/// Method used to fill the table with the shared components.
		/// </summary>
		private void SetupCommon(string regUrl)
		{
			// ProdBinPath has to be assigned before FillComponentGrid runs, because each added row
			// records whatever value it holds at that moment.
			ProdBinPath =  "\\Shared\\Bin";
			FillComponentGrid(regUrl + "\\Shared\\Components" , ref currentRow);


		}

		/// <summary>
		/// Method used to fill the edit related infomation.
		/// </summary>
		private void SetupEdit(string regUrl)
		{
			ProdBinPath = "\\Edit\\Bin";
			FillComponentGrid(regUrl + "\\Edit\\Components" , ref currentRow);
		}

		/// <summary>
		/// Method used to fill the grid related infomation.
		/// </summary>
		private void SetupGrid(string regUrl)
		{
			ProdBinPath = "\\Grid\\Bin";
			FillComponentGrid(regUrl + "\\Grid\\Components" , ref currentRow);
		}

		/// <summary>
		/// Method used to fill the tools related infomation.
		/// </summary>
		private void SetupTools(string regUrl)
		{
			ProdBinPath = "\\Tools\\Bin";
			FillComponentGrid(regUrl + "\\Tools\\Components" , ref currentRow);

		}

		/// <summary>
		/// Method used to fill the diagram related infomation.
		/// </summary>
		private void SetupDiagram(string regUrl)
		{
			ProdBinPath = "\\Diagram\\Bin";
			FillComponentGrid(regUrl + "\\Diagram\\Components" , ref currentRow);
		}

		/// <summary>
		/// Method used to fill the grouping related infomation.
		/// </summary>
		private void SetupGrouping(string regUrl)
		{
			ProdBinPath = "\\Grouping\\Bin";
			FillComponentGrid(regUrl + "\\Grouping\\Components" , ref currentRow);
		}

		/// <summary>
		/// Method used to fill the grid grouping related infomation.
		/// </summary>
		private void SetupGridGrouping(string regUrl)
		{
			ProdBinPath = "\\Grid.Grouping\\Bin";
			FillComponentGrid(regUrl + "\\Grid.Grouping\\Components" , ref currentRow);

		}

		/// <summary>
		/// Method used to fill the ExcelRW related infomation.
		/// </summary>
		private void SetupExcelRW(string regUrl)
		{
			ProdBinPath = "\\ExcelRW\\Bin";
			FillComponentGrid(regUrl + "\\ExcelRW\\Components" , ref currentRow);
		}
		#endregion

		#region GetComponentInstallStatus function

		/// <summary>
		/// Method used to show the components based on the respective registry part.
		/// </summary>
		private bool GetComponentInstallStatus(string regUrl)
		{
			// Probes eight product subkeys under regUrl, relative to rootKey. Each key that exists
			// sets its own flag plus bProductInstalled and bCommonInstalled; each missing key
			// clears only its own flag.
			RegistryKey key = null;
			bProductInstalled = false;

			//Check if the chart is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Chart");
			if(key != null)
			{
				bChartInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bChartInstalled = false;
			//Check if the edit is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Edit");
			if(key != null)
			{
				bEditInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bEditInstalled = false;

			//Check if the diagram is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Diagram");
			if(key != null)
			{
				bDiagramInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bDiagramInstalled = false;

			//Check if the grouping is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Grouping");
			if(key != null)
			{
				bGroupingInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bGroupingInstalled = false;
		
			//Check if the grid.grouping is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Grid.Grouping");
			if(key != null)
			{
				bGridGroupingInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bGridGroupingInstalled = false;
		
			//Check if the excelrw is installed.
			key = rootKey.OpenSubKey(regUrl + "\\ExcelRW");
			if(key != null)
			{
				bExcelRWInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bExcelRWInstalled = false;
		
			//Check if the grid is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Grid");
			if(key != null)
			{
				bGridInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bGridInstalled = false;
		
			//Check if the tools is installed.
			key = rootKey.OpenSubKey(regUrl + "\\Tools");
			if(key != null)
			{
				bToolsInstalled = true;
				bProductInstalled = true;
				bCommonInstalled = true;
				key.Close();
			}
			else
				bToolsInstalled = false;


			// When none of the eight keys exist, the method warns and returns false, and
			// ConfigCheckChanged then leaves the table and the build radios untouched.
			if (!bProductInstalled)
				MessageBox.Show("Registry is not properly configured for this version. Please re-install your Syncfusion products.", "Registry Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

			return bProductInstalled;
		}
		#endregion
		#region ResetComponentGrid function

		/// <summary>
		/// Method used to reset the rows of the table.
		/// </summary>
		private void ResetComponentGrid()
		{
			table.Rows.Clear();
		}
		#endregion

		#region FillComponentGrid function

		/// <summary>
		///  Method used to fill the table.
		/// </summary>
		private void FillComponentGrid(string regUrl , ref int RowIndex)
		{
			// Expects regUrl to hold one subkey per component type, each with an "Assemblies"
			// subkey whose value names are assembly file names. Every such name becomes a row of
			// name, helper flag and ProdBinPath. For example, a type subkey whose Assemblies key
			// holds values "A.dll" and "B.dll" adds two rows.
			RegistryKey regKey;
			string[] typeAssemblies = new string[] {};
			string[] assemblies = new string[] {};

			RegistryKey key = rootKey.OpenSubKey(regUrl);
			if (key == null)
			{
				MessageBox.Show("The Registry is not properly configured. Please re-install your Syncfusion products if this continues.", 
					"Registry Error", MessageBoxButtons.OK, MessageBoxIcon.Error);								 
				return;
			}

			// A missing HelperAssemblies value counts as helpers present. When the value exists,
			// only the integer 1 means helper (prebuilt) assemblies, and any other number marks
			// the components as buildable from source.
			bool helpers = true;
			object helperObj = key.GetValue("HelperAssemblies");
			if (helperObj != null)
				helpers = (int)helperObj == 1;

			// srcInstalled only ever turns on here: once any component key reports no helpers, it
			// stays true for every later call.
			srcInstalled = srcInstalled || !helpers;
			if (srcInstalled)
				buildOptionAvailable = true;

			typeAssemblies = key.GetSubKeyNames();
			int length = typeAssemblies.GetLength(0);
			for (int i = 0; i < length; i++)
			{
				// key.Name includes the hive, as in "HKEY_LOCAL_MACHINE\SOFTWARE\...". The
				// Substring drops everything up to the first backslash, so the path is relative to
				// rootKey again.
				string asmPath = key.Name + "\\" + typeAssemblies[i] + "\\Assemblies";
				asmPath = asmPath.Substring(asmPath.IndexOf("\\") + 1);
				regKey = rootKey.OpenSubKey(asmPath);
				assemblies = regKey.GetValueNames();
				regKey.Close();
				int count = assemblies.GetLength(0);
				for (int j = 0; j < count; j++)
				{
					table.Rows.Add(new object[] {assemblies[j], (helpers) ? "1" : "0", ProdBinPath} );
				}
			}
			key.Close();
		}
		#endregion

		#region ModifyFile function
		/// <summary>
		/// Method used to modify the file.
		/// </summary>
		private bool ModifyFile(string filePath, string searchStr, string replaceStr)
		{
			// Copies the file line by line into "temp.file" in the current working directory,
			// passing each line through ParseLine. The original is overwritten only when some line
			// changed, and the temp file is deleted in both cases. fileModified is reset first
			// because ParseLine only ever sets it, so the return value reflects this file alone.
			fileModified = false;
			StreamReader sr;
			StreamWriter sw;
			string tempFile = "temp.file";

			sr = new StreamReader(filePath, Encoding.Default);
			if (File.Exists(tempFile))
				File.Delete(tempFile);
			Stream stream = new FileStream(tempFile, FileMode.CreateNew);
			sw = new StreamWriter(stream, Encoding.Default);
			string line = null;
			while(sr.Peek() > -1)
			{
				line = sr.ReadLine();
				line = ParseLine(line, searchStr, replaceStr);
				sw.WriteLine(line);
			}
			sw.Close();
			sr.Close();
			stream.Close();
			if (fileModified)
			    File.Copy(tempFile, filePath, true);
			File.Delete(tempFile);
			return fileModified;
		}
		#endregion

		#region ParseLine function
		/// <summary>
		/// Method used to Parse the line and identify whether the match found or not.
		/// </summary>
		private string ParseLine(string line, string searchStr, string replaceStr)
		{
			// Replaces only the first occurrence on a line and raises fileModified. For example,
			// in a line ending "Format Version 8.00", the search text is removed at its start
			// index and "Format Version 7.00" is inserted at the same spot.
			int start; 
			int length = 0; 

			start = line.IndexOf(searchStr); 
			length = searchStr.Length;
			if (start > -1) 
			{ 
				fileModified = true;
				line = line.Remove(start, length);
				line = line.Insert(start, replaceStr); 
			}
			return line;
		}
		#endregion

		#region UpdateGAC function
		/// <summary>
		/// Method used to Add reference in the GAC.
		/// </summary>
		private void UpdateGAC()
		{

			// Picks the SDK root value name from DotNetVersion, falling back to the other
			// version's name when the preferred one is absent. For example, "1.1" without
			// sdkInstallRootv1.1 uses sdkInstallRoot.
			RegistryKey NetRootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NetFramework");
			
			string sdkRootValue = "";
			switch(DotNetVersion)
			{
				case "1.0":
					if(NetRootKey.GetValue("sdkInstallRoot")!=null)
						sdkRootValue="sdkInstallRoot";
					else
						sdkRootValue="sdkInstallRootv1.1";
					break;
				case "1.1":
					if(NetRootKey.GetValue("sdkInstallRootv1.1")!=null)
						sdkRootValue="sdkInstallRootv1.1";
					else
						sdkRootValue="sdkInstallRoot";
					break;
			}
				

			// "bin\gacutil.exe" and "bin\sn.exe" are appended straight to the registry root, so
			// that value has to end with a backslash.
			string gacPath = NetRootKey.GetValue(sdkRootValue).ToString() + "bin\\gacutil.exe";
			string snPath = NetRootKey.GetValue(sdkRootValue).ToString() + "bin\\sn.exe";
			NetRootKey.Close();

			// For each DLL in BinPath, the method removes the assembly from the cache by its
			// simple name ("Foo.Grid.dll" becomes "Foo.Grid"). It then registers the file for
			// strong-name verification skipping with sn -Vr and installs it with gacutil /i. Each
			// tool is waited on, so the steps run one after another.
			string[] files = Directory.GetFiles(BinPath);
			foreach(string file in files)
			{
				string asmFile = Path.GetFileName(file);
				if (asmFile.EndsWith(".dll"))
				{
					string asmName = asmFile.Substring(0, asmFile.Length - 4);
					FusionInstall.RemoveAssemblyFromCache(asmName);

					Process rsaVerifySkip = new Process();
					rsaVerifySkip.StartInfo.FileName = snPath;
					rsaVerifySkip.StartInfo.Arguments = "-Vr \"" + file + "\"";
                    rsaVerifySkip.StartInfo.CreateNoWindow  = true;
					rsaVerifySkip.StartInfo.UseShellExecute = false;
					rsaVerifySkip.Start();
					rsaVerifySkip.WaitForExit();

					Process gacInstall = new Process();
					gacInstall.StartInfo.FileName = gacPath;
					gacInstall.StartInfo.Arguments = "/i \"" + file + "\"";
					gacInstall.StartInfo.CreateNoWindow  = true;
					gacInstall.StartInfo.UseShellExecute = false;
					gacInstall.Start();
					gacInstall.WaitForExit();
				}
			}
		}
		#endregion

		#region On_Ok EventHandler
		/// <summary>
		/// Method used to close the dialog, when we click the ok button.
		/// </summary>
		private void On_Ok(object sender, System.EventArgs e)
		{

			// Checks again, because the IDE may have been started after the dialog opened.
			if(IsDevEnvRunning())
				return;
			// Builds up a text trace of the steps; vsKey comes from the 7.1 or 7.0 setup key, and
			// its EnvironmentPath later names the devenv used for rebuilds. DotNetVersion set
			// below drives ModifyFile's direction and UpdateGAC's SDK choice.
			string status = "";
			RegistryKey key = null;
			RegistryKey vsKey = null;

            // Check the VS.Net installation
			if (DotNet2003Radio.Checked)
			{
				status += "Attempting to use VS.Net 2003\n";
				vsKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\7.1\\Setup\\VS");
				DotNetVersion = "1.1";
			}
			else
			{
				status += "Attempting to use VS.Net\n";
				vsKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\7.0\\Setup\\VS");
				DotNetVersion = "1.0";
			}
			Cursor.Current = Cursors.WaitCursor;

            key = rootKey.OpenSubKey("SOFTWARE\\Syncfusion\\Essential Suite");

			// Check if new product installer and use the new path location.
			object publicBinPath = key.GetValue("PublicAssemblies");
			// When PublicAssemblies is present it is an absolute folder that replaces BinPath.
			// Otherwise InstallDir goes in front of the relative "\Assemblies", and if neither
			// value exists BinPath stays relative.
			if (publicBinPath != null)
			{
				BinPath = publicBinPath.ToString();
				key.Close();
			}
			else
			{
				object installDir = key.GetValue("InstallDir");
				if (installDir != null)
				{
					BinPath = installDir.ToString() + BinPath;
				}
				key.Close();
			}

			//Build the path for the precompiled assemblies. Versions with the new folder structure have the framework version in the folder path.
			precompiledDir = configCombo.SelectedValue.ToString() + precompiledDir;
			precompiledDir = precompiledDir + configCombo.Text.Trim() + "\\";
			if(postStructureChangeVersion)
			{
				if(DotNet2002Radio.Checked)
					precompiledDir += "1.0\\";
				else
					precompiledDir += "1.1\\";
			}

			// A row with an empty name ends the whole loop, not just that row.
			int count = table.Rows.Count;
			for (int i = 0; i < count; i++)
			{
				// DoEvents keeps the form repainting during the long loop, but it also lets other
				// queued UI events run in the middle of it.
				Application.DoEvents();
                string assyName = table.Rows[i]["name"].ToString();
				if (assyName == "")
					break;

				status += "Updating " + assyName + "\r\n";

				UpdateText.Text = "Updating " + assyName + "...";
				UpdateText.Refresh();

                // Version root plus the row's product bin, such as "C:\Suite" + "\Grid\Bin".
                string binPath = configCombo.SelectedValue.ToString() + table.Rows[i]["prodBinPath"].ToString();

                string assemblyPath;
				// Source folder: for user debug or release, non-helper rows use binPath\Debug or
				// binPath\Release. Helper rows and the prebuilt choice always use precompiledDir.
				if (UserDebugRadio.Checked)
					if (table.Rows[i]["helper"].ToString() == "1")
						assemblyPath = precompiledDir + assyName;
					else
						assemblyPath = binPath + "\\Debug\\" + assyName;
				else if (UserReleaseRadio.Checked)
					if (table.Rows[i]["helper"].ToString() == "1")
						assemblyPath = precompiledDir + assyName;
					else
						assemblyPath = binPath + "\\Release\\" + assyName;
				else
					assemblyPath = precompiledDir + assyName;
				
				// The inner catch reports a failure for this assembly and lets the loop carry on
				// with the next row.
				try
				{
					try
					{
						// Every file in this folder whose name starts with the assembly's base
						// name is copied, so same-named siblings such as .pdb or .xml files go
						// along with the DLL.
						string folder = assemblyPath.Substring(0, assemblyPath.LastIndexOf("\\"));
						status += "Assembly Path = " + assemblyPath + "\r\n";

						if ((UserDebugRadio.Checked || UserReleaseRadio.Checked) && table.Rows[i]["helper"].ToString() != "1")
						{
							string config = "";

							if (UserDebugRadio.Checked)
								config = "DEBUG";
							else
								config = "RELEASE";

							// Project and solution names come from the assembly name: "X.dll"
							// gives "X.csproj" and "X.sln" under productFolder + "Src\".
							string projectFile = assyName.Replace(".dll", ".csproj");

							string solutionFile = assyName.Replace(".dll", ".sln");
							status += "Preparing to build " + solutionFile + "\r\n";
							// Drops the trailing "Bin" and keeps the backslash:
							// "C:\Suite\Grid\Bin" becomes "C:\Suite\Grid\".
							string productFolder = binPath.Substring(0, binPath.Length - 3);

							// Rewrites the project SchemaVersion and the solution Format Version
							// to match the chosen IDE (1.0 with 7.00, or 2.0 with 8.00). Both
							// edits happen only when the project file exists; the solution file is
							// edited under the same check.
							switch(this.DotNetVersion)
							{
								case "1.0":
									if(File.Exists(productFolder + "Src\\" + projectFile))
									{
										ModifyFile(productFolder + "Src\\" + projectFile, "SchemaVersion = \"2.0\"", "SchemaVersion = \"1.0\"");
										ModifyFile(productFolder + "Src\\" + solutionFile, "Format Version 8.00", "Format Version 7.00");
									}
									break;
								case "1.1":
									if(File.Exists(productFolder + "Src\\" + projectFile))
									{
										ModifyFile(productFolder + "Src\\" + projectFile, "SchemaVersion = \"1.0\"", "SchemaVersion = \"2.0\"");
										ModifyFile(productFolder + "Src\\" + solutionFile, "Format Version 7.00", "Format Version 8.00");
									}
									break;
							}

							// devenv.com is the console launcher of the IDE, used here for a
							// command-line build.
							string environmentPath = vsKey.GetValue("EnvironmentPath").ToString().Replace(".exe", ".com");
							status += "DevEnv path set to " + environmentPath + "\r\n";
							Process solutionBuild = new Process();
							solutionBuild.StartInfo.FileName = environmentPath;

							// Passes the quoted solution path, /safemode and /rebuild, followed by
							// the configuration name DEBUG or RELEASE.
							solutionBuild.StartInfo.Arguments = "\"" + productFolder + "Src\\" + solutionFile + "\" /safemode /rebuild " + config;
							solutionBuild.StartInfo.CreateNoWindow = true;
							solutionBuild.StartInfo.UseShellExecute = true;
							solutionBuild.Start();
							solutionBuild.WaitForExit();
							
							// After the build, the outputs are copied from the Debug or Release
							// folder into BinPath, overwriting existing files.
							string[] files = Directory.GetFiles(folder);
							foreach(string file in files)
							{
								string asmFile = Path.GetFileName(file);
								if (asmFile.StartsWith(assyName.Replace(".dll",""))) // We made the call to devenv.com sync, so no need of queueing. but still may not work in some slower machine/heavier loads
									File.Copy(file, BinPath + "\\" + asmFile, true);
							}
						}
						else
						{
							string[] assemblies = Directory.GetFiles(folder);
							foreach(string assembly in assemblies)
							{
								string asmFile = Path.GetFileName(assembly);
								if (asmFile.StartsWith(assyName.Replace(".dll", "")))
									File.Copy(assembly, BinPath + "\\" + asmFile, true);
							}
						}
					}
					catch (Exception)
					{
						MessageBox.Show("There was an error updating " + assyName +
							". Please close any process that may be using the assembly.\n\nIf the problem persists, please contact Syncfusion Technical Support (support@vendor.example) and provide them with the following file: " + 
							Path.GetDirectoryName(base.GetType().Assembly.Location) +
							"\\" + assyName + ".log");
					}
				}
				finally
				{
				}

				Application.DoEvents();

				// Runs even when the copy above failed. It loads from assemblyPath, the source
				// location, not from the copy in BinPath, and only for an IDE that is both checked
				// and detected.
				if (Update2002Toolbox.Checked && dotnet2002available)
				{
					UpdateText.Text = "Updating VS.Net 2002 Toolbox for " + assemblyPath.Substring(assemblyPath.LastIndexOf("\\") + 1);
					UpdateText.Refresh();
					UpdateToolbox(assemblyPath, dte, toolBox, syncTab  );
				}
				if (Update2003Toolbox.Checked && dotnet2003available)
				{
					UpdateText.Text = "Updating VS.Net 2003 Toolbox for " + assemblyPath.Substring(assemblyPath.LastIndexOf("\\") + 1);
					UpdateText.Refresh();
					UpdateToolbox(assemblyPath,dte2003,toolBox2003, syncTab2003);
				}
				Application.DoEvents();
			}

			// With all rows done, the method releases the registry key and quits both IDE
			// instances, then reinstalls everything in BinPath into the GAC.
			if (vsKey != null)
				vsKey.Close();

			if (dte != null)
				dte.Quit();

			if (dte2003 != null)
				dte2003.Quit();

			UpdateGAC();

			#region Record settings so that users do not have to reenter them the next time, if possible

			// The settings file holds the version text and then seven True/False lines in exactly
			// this order. SwapUtilityDlg_Load reads them back in the same order, so both places
			// must change together. The path is relative to the current working directory.
			string versionInfo = 	this.configCombo.Text;

			bool[] settings = new bool[]{
											UserDebugRadio.Checked, 
											UserReleaseRadio.Checked, 
											PrebuiltRadio.Checked, 
											DotNet2002Radio.Checked,
											DotNet2003Radio.Checked,
											Update2002Toolbox.Checked,
											Update2003Toolbox.Checked};

			Stream streamToWrite = File.Open("config2.hji", FileMode.Create, FileAccess.ReadWrite);
			StreamWriter settingsWriter = new StreamWriter(streamToWrite);
			settingsWriter.WriteLine(versionInfo);
			foreach(bool setting in settings)
				settingsWriter.WriteLine(setting.ToString());
			settingsWriter.Close();
			streamToWrite.Close();

			#endregion

			Cursor.Current = Cursors.Default;

			MessageBox.Show("Update Complete");
			this.Close();
		}
		#endregion

		#region On_Cancel EventHandler
		/// <summary>
		/// Method used to close the dialog, if we click the cancel button.
		/// </summary>
		private void On_Cancel(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Toolbox2003 Property
		/// <summary>
		///  Property created to access the toolbox2003.
		/// </summary>
		public EnvDTE.ToolBox Toolbox2003
		{
			get
			{
				return toolBox2003;
			}
			set
			{
				toolBox2003 = value;
			}
		}
		#endregion

		#region Toolbox Property
		/// <summary>
		///  Property created to access the toolbox.
		/// </summary>
		public EnvDTE.ToolBox Toolbox
		{
			get
			{
				return toolBox;
			}
			set
			{
				toolBox = value;
			}
		}
		#endregion

		#region SyncTab Property
		/// <summary>
		///  Property created to access the SyncTab.
		/// </summary>
		public EnvDTE.ToolBoxTab SyncTab
		{
			get
			{
				return syncTab;
			}
			set
			{
				syncTab = value;
			}
		}
		#endregion

		#region SetToolbox function
		/// <summary>
		///  Method used to sets the Toolbox.
		/// </summary>
		private void SetToolbox()
		{
			if (dotnet2002available)
			{
				Window toolWindow = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
				this.Toolbox = (EnvDTE.ToolBox)toolWindow.Object;
			}

			if (dotnet2003available)
			{
				Window toolWindow = dte2003.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
				this.Toolbox2003 = (EnvDTE.ToolBox)toolWindow.Object;
			}
		}
		#endregion

		#region SetSyncTab function
		/// <summary>
		///  Method used to Sets the SyncTab.
		/// </summary>
		private void SetSyncTab()
		{
			// Walks the tabs with an enumerator: the first MoveNext positions it on the first tab,
			// and Count bounds the loop. The first tab carrying the fixed name is stored in
			// syncTab.
			int countTB = this.Toolbox.ToolBoxTabs.Count;
			System.Collections.IEnumerator TBEnum;
			TBEnum = this.Toolbox.ToolBoxTabs.GetEnumerator();
			TBEnum.MoveNext();
			for(int i=0;i<countTB;i++)
			{
				string tabName=((ToolBoxTab)TBEnum.Current).Name;
				if(tabName == "Syncfusion")
				{
					syncTab = (EnvDTE.ToolBoxTab)TBEnum.Current;
					break;
				}
				TBEnum.MoveNext();
			}
		}
		#endregion

		#region UpdateToolbox function
		/// <summary>
		///  Method used to update the toolbox.
		/// </summary>
		private void UpdateToolbox(string assemblyName, EnvDTE._DTE environment, EnvDTE.ToolBox toolbx, EnvDTE.ToolBoxTab tab)
		{
			// Without a cached tab, the method searches the toolbox for the tab with the fixed
			// name and adds it when no tab matches.
			if (tab == null)
			{
				int countTB = toolbx.ToolBoxTabs.Count;
				System.Collections.IEnumerator TBEnum;
				TBEnum = toolbx.ToolBoxTabs.GetEnumerator();
				TBEnum.MoveNext();
				bool tabExist=false;
				for(int i=0;i<countTB;i++)
				{
					string tabName=((ToolBoxTab)TBEnum.Current).Name;
					if(tabName == "Syncfusion")
						{
						tab = (EnvDTE.ToolBoxTab)TBEnum.Current;
						tabExist = true;
						break;
						}
					TBEnum.MoveNext();
				}
				if (!tabExist)
					tab = toolbx.ToolBoxTabs.Add("Syncfusion");
			}

			AssemblyLoader loader = new AssemblyLoader();

			try
			{

				tab.Activate();

				UpdateText.Text += " - Processing Types";
				UpdateText.Refresh();

				// Each returned string is treated as an assembly-qualified type name; its progress
				// bar range is one step per type.
				string[] types = loader.ProcessAssembly(assemblyName, dotnet2003available);

				progressBar1.Minimum = 0;
				progressBar1.Maximum = types.Length;
				progressBar1.Value = 0;
				progressBar1.Step = 1;

				environment.ExecuteCommand("View.PropertiesWindow", "");
				tab.ToolBoxItems.Item(1).Select();

				UpdateText.Text = UpdateText.Text.Replace("Processing Types", "Adding Types to Toolbox");
				UpdateText.Refresh();

				foreach(string type in types)
				{
					int itemCount = tab.ToolBoxItems.Count;
					// The text before the first comma, cut after its last dot, gives the toolbox
					// item name. For example, "Ns.Grid.GridControl, Ns.Grid, ..." becomes
					// "GridControl".
					string typeName = type.Substring(0, type.IndexOf(","));
					typeName = typeName.Substring(typeName.LastIndexOf(".") + 1);
					// ToolBoxItems is 1-based. The first existing item with the same short name is
					// deleted so that re-adding does not create a duplicate, and errors on single
					// items are ignored.
					for (int i = 1; i <= itemCount; i++)
					{
						try
						{
							if (tab.ToolBoxItems.Item(i).Name == typeName)
							{
								tab.ToolBoxItems.Item(i).Delete();
								break;
							}
						}
						catch
						{
						}
					}


					try
					{
						Console.WriteLine("Updating Toolbox for " + type);
						// Uses the full type string as both the item name and its data. A failed
						// add is ignored so the remaining types still go in, and the progress bar
						// steps either way.
						tab.ToolBoxItems.Add(type, type, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
					}
					catch
					{
					}

					progressBar1.PerformStep();
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("There was an error updating the toolbox for " + assemblyName + ".\n\n" + ex.Message);
			}
			finally
			{
				// The loader is disposed whether or not processing threw.
				loader.Dispose();
			}
		}
		#endregion

		#region SwapUtilityDlg_Load EventHandler
		/// <summary>
		///  Method which performs for Form Load.
		/// </summary>
		private void SwapUtilityDlg_Load(object sender, System.EventArgs e)
		{
			initDlg=new Initialize();
			// Compiler access and toolbox setup run on a worker thread while the Initialize dialog
			// is shown modally. The thread closes that dialog through Invoke, so the close runs
			// on the UI thread and releases the Load handler.
			Thread init = new Thread( new ThreadStart( ShowInitDlgByThread ));
			init.Start();
			initDlg.ShowDialog();

			// This local table shadows the field and only feeds the combo. Its rows are a version
			// name and that version's root path.
			DataTable table = new DataTable();
			table.Columns.Add("config");
			table.Columns.Add("path");

			int [] highest;
			int [] verArr;
			highest = new int[4];
			verArr = new int[4];
			// rootKey becomes LocalMachine when the suite key exists there and CurrentUser
			// otherwise; every later suite lookup goes through it.
			RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Syncfusion\\Essential Suite");
			if(key != null)
			{
				rootKey = Registry.LocalMachine;
				key.Close();
			}
			else
			{
				rootKey = Registry.CurrentUser;
			}
			key = rootKey.OpenSubKey("SOFTWARE\\Syncfusion\\Essential Suite");
			object installDir = key.GetValue("InstallDir");

			if (installDir != null)
			{
				this.installDir = installDir.ToString();
				key.Close();
				// Every subfolder of PreCompiledAssemblies counts as one version, with the install
				// directory as its root.
				string [] precompiledVersions = Directory.GetDirectories(this.installDir +  "\\PreCompiledAssemblies");

				foreach(string version in precompiledVersions)
				{
					string toAdd = Path.GetFileName(version);
					table.Rows.Add( new object[] { toAdd, this.installDir } ); 

					try
					{
						string [] versionArr = toAdd.Split(new char[1]{'.'});
						for(int i = 0; i < 4; i++)
							verArr[i] = Convert.ToInt16(versionArr[i]);

						for(int i = 0; i < 4; i++)
						{
							if(verArr[i] > highest[i])
							{
								bool higher = true;
								for(int j = 0; j < i; j++)
								{
									if(verArr[j] < highest[j])
										higher = false;
								}
								if(higher)
								{
									for(int j = 0; j < 4; j++)
									{
										highest[j] = verArr[j];
									}
									highVer = toAdd;
									break;
								}
							}
						}
					}
					catch
					{}
				}
			}


			// Each InstalledVersions subkey name is a version and its default value is that
			// version's root path. The same ranking runs here, so highVer ends up as the highest
			// version across both lists.
			RegistryKey postStructureChange = rootKey.OpenSubKey("SOFTWARE\\Syncfusion\\Essential Suite\\InstalledVersions");
			
			if (postStructureChange != null)
			{
				string [] PostStructureChangeFolder = postStructureChange.GetSubKeyNames();
				foreach(string folder in PostStructureChangeFolder)
				{
					RegistryKey versionKey = postStructureChange.OpenSubKey(folder);
					table.Rows.Add( new object[] { folder, versionKey.GetValue("").ToString() } ); 
					versionKey.Close();
					try
					{
						string [] versionArr = folder.Split(new char[1]{'.'});
						for(int i = 0; i < 4; i++)
							verArr[i] = Convert.ToInt16(versionArr[i]);

						for(int i = 0; i < 4; i++)
						{
							if(verArr[i] > highest[i])
							{
								bool higher = true;
								for(int j = 0; j < i; j++)
								{
									if(verArr[j] < highest[j])
										higher = false;
								}
								if(higher)
								{
									for(int j = 0; j < 4; j++)
									{
										highest[j] = verArr[j];
									}
									highVer = folder;
									break;
								}
							}
						}
					}
					catch
					{}
				}
				postStructureChange.Close();
			}


			// ValueMember "path" makes SelectedValue the root folder that On_Ok builds paths from.
			configCombo.BindingContext = new BindingContext();
			configCombo.DataSource = table;
			configCombo.DisplayMember = "config";
			configCombo.ValueMember = "path";

			Stream streamToRead = System.IO.Stream.Null;

			try
			{
				// All seven flags are parsed before any control changes. A missing, short or
				// unparsable file therefore leaves the radios alone, and the catch only selects
				// highVer.
				streamToRead = File.Open("config2.hji", FileMode.Open, FileAccess.Read);
				StreamReader settingsReader = new StreamReader(streamToRead);

				string toMatch = settingsReader.ReadLine();
				bool[] settings = new bool[7];
				for(int s = 0; s < settings.Length; s++)
					settings[s] = bool.Parse(settingsReader.ReadLine());

				// The version is selected first, so the flags below are checked against it.
				for(int ind = 0; ind < this.configCombo.Items.Count; ind++)
				{
					if(((DataRowView)this.configCombo.Items[ind])[0].ToString() == toMatch)
						this.configCombo.SelectedIndex = ind;
				}

				// Each Checked change can raise CheckedChanged and run ConfigCheckChanged again
				// with the state set so far.
				UserDebugRadio.Checked = settings[0];
				UserReleaseRadio.Checked = settings[1];
				PrebuiltRadio.Checked = settings[2];
				DotNet2002Radio.Checked = settings[3];
				DotNet2003Radio.Checked = settings[4];
				Update2002Toolbox.Checked = settings[5];
				Update2003Toolbox.Checked = settings[6];
			}
			catch
			{
				for(int ind = 0; ind < this.configCombo.Items.Count; ind++)
				{
					if(((DataRowView)this.configCombo.Items[ind])[0].ToString() == highVer)
						this.configCombo.SelectedIndex = ind;
				}
					
			}
			finally
			{
				if (streamToRead != null)
					streamToRead.Close();
			}
		}
		#endregion

		#region ConfigCheckChanged EventHandler
		/// <summary>
		/// Method which peform the change in configuation.
		/// </summary>
		private void ConfigCheckChanged(object sender, System.EventArgs e)
		{
			// Handles the combo and all five radios. It decides whether the selected version uses
			// the newer folder layout, finds its registry path, reloads the table and adjusts
			// which options are enabled.
			bool helperAssemblies = false;

			postStructureChangeVersion = false;

			int [] structureChangeVer = {2, 0, 2, 4};
			string computedRegKeyPath = "";
			string[] verArr = configCombo.Text.Split(new char[1]{'.'});

			if (configCombo.Text.Trim() != "2.0.2.4")
			{
				for (int i = 0; i < 4; i++)
					if (Convert.ToInt16(verArr[i]) > structureChangeVer[i])
					{
						postStructureChangeVersion = true;

						for (int j = 0; j < i; j++)
							if (Convert.ToInt16(verArr[j]) < structureChangeVer[j])
							{
								postStructureChangeVersion = false;
								break;
							}
						break;
					}


				if (postStructureChangeVersion)
				{
					computedRegKeyPath = "SOFTWARE\\Syncfusion\\Essential Suite\\InstalledVersions\\" + configCombo.Text.Trim();
					helperAssemblies = true;

				}
				else
				{
					// For older versions, the user build radios can only be enabled when the
					// selected text equals the suite key's "version" value.
					computedRegKeyPath = "SOFTWARE\\Syncfusion\\Essential Suite";

					RegistryKey suiteKey = rootKey.OpenSubKey(computedRegKeyPath);
					if (configCombo.Text.Trim() == suiteKey.GetValue("version").ToString())
					{
						helperAssemblies = true;
					}
					else
					{
						helperAssemblies = false;
					}
					suiteKey.Close();
				}
			}
			else
			{
				postStructureChangeVersion = true;
				computedRegKeyPath = "SOFTWARE\\Syncfusion\\Essential Suite\\InstalledVersions\\" + configCombo.Text.Trim();
				helperAssemblies = true;
			}
			Cursor.Current = Cursors.WaitCursor;
			// The table is rebuilt only when a product key exists. The user build radios are then
			// enabled only if the version allows it and some component is buildable from source.
			if(GetComponentInstallStatus(computedRegKeyPath))
			{	
				SetupProductGrid(computedRegKeyPath);
				if (helperAssemblies)
					helperAssemblies = buildOptionAvailable;
				UserDebugRadio.Enabled = helperAssemblies;
				UserReleaseRadio.Enabled = helperAssemblies;
				Cursor.Current = Cursors.Default;
			}

			// With prebuilt assemblies, 1.0 is always allowed, while 1.1 is allowed only for newer
			// layouts; otherwise the selection is forced back to 1.0. For user builds, each
			// framework radio follows whether its IDE is available.
			if (PrebuiltRadio.Checked)
			{
				DotNet2002Radio.Enabled = true;
				if (this.postStructureChangeVersion)
					DotNet2003Radio.Enabled = true;
				else
				{
					DotNet2003Radio.Enabled = false;
					DotNet2002Radio.Checked = true;
				}					
			}
			else
			{
				DotNet2003Radio.Enabled = this.dotnet2003available;
				DotNet2002Radio.Enabled = this.dotnet2002available;
			}



			// Choosing 1.1 clears and disables the 2002 toolbox sync.
			if (DotNet2003Radio.Checked)
			{
				Update2002Toolbox.Checked = false;
				Update2002Toolbox.Enabled = false;		// Disable this to avoid confusion.
			}
			else
			{
				Update2002Toolbox.Enabled = this.dotnet2002available;
			}
		}
		#endregion
		#endregion
	}
}
