using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveTo.Tests
{
	/// <summary>
	/// One sample installation for the test process, laid by stubs/sample-install.sh before the
	/// program first reads the registry, with its own assembly cache and application-data folder
	/// (where the Visual Studio stand-in keeps its toolboxes); the current folder (where
	/// config2.hji lives) is its root.
	/// </summary>
	static class Sample
	{
		public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "draveto-tests-" + Process.GetCurrentProcess().Id);

		public static readonly string Gac = Root + "/gac";
		public static readonly string Config = Root + "/config";

		static Sample()
		{
			Run("sh", Stubs + "/sample-install.sh " + Root);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Root + "/registry");
			Environment.SetEnvironmentVariable("GAC_ROOT", Gac);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
			Environment.CurrentDirectory = Root;
		}

		static void Run(string file, string arguments)
		{
			var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, file + " " + arguments + ": " + output);
		}

		/// <summary>
		/// Shows SwapUtilityDlg as Main does and runs step once its Load handler is done; clicks
		/// Cancel if step left it open. Message boxes are closed by their first button, as a
		/// user would, and their texts returned.
		/// </summary>
		public static List<string> Dialog(Action<SwapUtilityDlg> step)
		{
			var boxes = new List<string>();
			Exception error = null;
			var thread = new Thread(() =>
			{
				var dlg = new SwapUtilityDlg();
				var closer = new System.Windows.Forms.Timer { Interval = 100 };
				closer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms)
						if (form.GetType().Name == "MessageBoxForm" && form.Visible)
						{
							boxes.Add(Field<string>(form, "msgbox_text"));
							Field<Button[]>(form, "buttons")[0].PerformClick();
							break;
						}
				};
				closer.Start();
				dlg.Shown += (s, e) => dlg.BeginInvoke(new MethodInvoker(() =>
				{
					try { step(dlg); }
					catch (Exception ex) { error = ex; }
					if (!dlg.IsDisposed)
						Field<Button>(dlg, "Cancel").PerformClick();
				}));
				dlg.ShowDialog();
				closer.Dispose();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(TimeSpan.FromMinutes(5)), "the dialog did not close");
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			return boxes;
		}

		public static T Field<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (field != null)
					return (T)field.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}
	}
}
