/*
 * Drives how SwapUtilityDlg starts: which versions it lists, which version it picks, and how it
 * restores a saved choice from config2.hji. The helpers read the dialog's private controls by
 * reflection through Sample.Field and are shared with OkTests. The second test checks how each
 * version enables the framework and build radios, and adds a third version to the registry only
 * for the length of the check. The last test starts the real executable under mono with an empty
 * registry and home folder, and expects an error log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace DraveTo.Tests
{
	public class LoadTests
	{
		static readonly string[] FlagNames = { "UserDebugRadio", "UserReleaseRadio", "PrebuiltRadio", "DotNet2002Radio",
			"DotNet2003Radio", "Update2002Toolbox", "Update2003Toolbox" };

		internal static ComboBox Combo(SwapUtilityDlg dlg) => Sample.Field<ComboBox>(dlg, "configCombo");

		internal static List<string> Versions(SwapUtilityDlg dlg) =>
			Combo(dlg).Items.Cast<System.Data.DataRowView>().Select(row => row["config"].ToString()).ToList();

		/// <summary>
		/// Radio buttons report Checked directly; every other name must be a CheckBox, or the cast
		/// throws.
		/// </summary>
		internal static bool[] Flags(SwapUtilityDlg dlg) =>
			FlagNames.Select(name => Sample.Field<ButtonBase>(dlg, name)).Select(box => box is RadioButton radio ? radio.Checked : ((CheckBox)box).Checked).ToArray();

		/// <summary>
		/// IndexOf gives -1 for a version not in the list, which clears the combo's selection.
		/// </summary>
		internal static void Select(SwapUtilityDlg dlg, string version) => Combo(dlg).SelectedIndex = Versions(dlg).IndexOf(version);

		[Fact]
		public void LoadSelectsTheHighestVersionOrRestoresConfig()
		{
			string config = Path.Combine(Sample.Root, "config2.hji");
			// Deleting the file makes the dialog start with no saved choice.
			File.Delete(config);
			// The empty list means no message box appeared while loading.
			Assert.Empty(Sample.Dialog(dlg =>
			{
				Assert.Equal(new[] { "1.6.1.8", "3.0.0.0" }, Versions(dlg));
				Assert.Equal("3.0.0.0", Combo(dlg).Text);
			}));

			File.WriteAllLines(config, new[] { "1.6.1.8", "False", "True", "False", "False", "True", "False", "False" });
			Sample.Dialog(dlg =>
			{
				Assert.Equal("1.6.1.8", Combo(dlg).Text);
				Assert.Equal(new[] { false, true, false, false, true, false, false }, Flags(dlg));
			});

			// A file with too few lines and a value that isn't a boolean is ignored, and the
			// highest version is picked as if there were no file.
			File.WriteAllLines(config, new[] { "1.6.1.8", "True", "maybe" });
			Sample.Dialog(dlg => Assert.Equal("3.0.0.0", Combo(dlg).Text));
			File.Delete(config);
		}

		[Fact]
		public void SelectingAVersionEnablesItsFrameworksAndBuilds()
		{
			File.Delete(Path.Combine(Sample.Root, "config2.hji"));
			Sample.Dialog(dlg =>
			{
				Sample.Field<RadioButton>(dlg, "DotNet2003Radio").Checked = true;
				Select(dlg, "1.6.1.8");
				Assert.False(Sample.Field<RadioButton>(dlg, "DotNet2003Radio").Enabled);
				Assert.True(Sample.Field<RadioButton>(dlg, "DotNet2002Radio").Checked);

				Select(dlg, "3.0.0.0");
				foreach (string name in new[] { "DotNet2002Radio", "DotNet2003Radio", "UserDebugRadio", "UserReleaseRadio" })
					Assert.True(Sample.Field<RadioButton>(dlg, name).Enabled, name);
			});

			// 2.5.0.6 is after the structure change (2.0.2.4), though its third field is lower.
			const string added = @"SOFTWARE\Syncfusion\Essential Suite\InstalledVersions\2.5.0.6";
			// The key's default value points the version at the sample root, and Shared and Grid
			// each get an empty Components key.
			Registry.LocalMachine.CreateSubKey(added).SetValue("", Sample.Root);
			foreach (string product in new[] { "Shared", "Grid" })
				Registry.LocalMachine.CreateSubKey(added + "\\" + product + "\\Components");
			try
			{
				Assert.Empty(Sample.Dialog(dlg =>
				{
					Select(dlg, "2.5.0.6");
					Assert.True(Sample.Field<RadioButton>(dlg, "DotNet2003Radio").Enabled);
				}));
			}
			finally
			{
				// The key is removed in finally, so later tests again see only the two sample
				// versions.
				Registry.LocalMachine.DeleteSubKeyTree(added);
			}
		}

		[Fact]
		public void StartWithoutInstallationWritesTheErrorLog()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string log = Path.Combine(dir, "assemblymanager_error.log");
			string empty = Path.Combine(Path.GetTempPath(), "draveto-empty-" + Process.GetCurrentProcess().Id);
			File.Delete(log);
			Directory.CreateDirectory(empty);
			var info = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "DraveTo.exe") + "\"") { UseShellExecute = false, WorkingDirectory = empty };
			// The empty folder serves as both registry and home, so the program finds no
			// installation and no saved settings.
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = empty;
			info.EnvironmentVariables["HOME"] = empty;
			using (Process process = Process.Start(info))
				Assert.True(process.WaitForExit(60000), "DraveTo.exe did not end");
			// The log is looked for next to the test binaries, and only has to name the dialog
			// class.
			Assert.Contains("DraveTo.SwapUtilityDlg", File.ReadAllText(log));
		}
	}
}
