/*
 * Clicks OK on SwapUtilityDlg and checks what lands in the Public folder, the mono assembly cache
 * and config2.hji. Ok sets the version, configuration, framework and both toolbox boxes, then
 * returns the texts of all message boxes in the order they appeared. AssertCopied requires
 * Demo.Shared and Demo.Grid to match their source byte for byte and to be cached at exactly the
 * given version. The second test moves the precompiled folder away to make each copy fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DraveTo.Tests
{
	public class OkTests
	{
		static readonly string Public = Path.Combine(Sample.Root, "Public");
		static readonly string Older = Path.Combine(Sample.Root, "Suite/PreCompiledAssemblies/1.6.1.8");
		static readonly string Newer = Path.Combine(Sample.Root, "Suite/3.0.0.0/PreCompiledAssemblies/3.0.0.0");

		internal static string[] Cached(string name)
		{
			string dir = Path.Combine(Sample.Gac, "mono/gac", name);
			return Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(version => Path.GetFileName(version).Split('_')[0]).ToArray() : new string[0];
		}

		static void AssertCopied(string from, string version)
		{
			foreach (string name in new[] { "Demo.Shared", "Demo.Grid" })
			{
				Assert.Equal(File.ReadAllBytes(Path.Combine(from, name + ".dll")), File.ReadAllBytes(Path.Combine(Public, name + ".dll")));
				// A single version means a newer install left no older copy in the cache.
				Assert.Equal(new[] { version }, Cached(name));
			}
		}

		// Chooses version, configuration and framework, checks both toolbox boxes or neither, and
		// clicks OK; returns the texts of the message boxes.
		internal static string[] Ok(string version, string configuration, string framework, bool toolbox = false)
		{
			return Sample.Dialog(dlg =>
			{
				LoadTests.Select(dlg, version);
				Sample.Field<RadioButton>(dlg, configuration).Checked = true;
				Sample.Field<RadioButton>(dlg, framework).Checked = true;
				Sample.Field<CheckBox>(dlg, "Update2002Toolbox").Checked = toolbox;
				Sample.Field<CheckBox>(dlg, "Update2003Toolbox").Checked = toolbox;
				Sample.Field<Button>(dlg, "OK").PerformClick();
			}).ToArray();
		}

		[Fact]
		public void OkCopiesPrebuiltAssembliesUpdatesTheCacheAndSavesTheChoice()
		{
			// Clearing the cache lets the version counts start from nothing.
			if (Directory.Exists(Sample.Gac))
				Directory.Delete(Sample.Gac, true);
			Assert.Equal(new[] { "Update Complete" }, Ok("1.6.1.8", "PrebuiltRadio", "DotNet2002Radio"));
			AssertCopied(Older, "1.6.1.8");

			Assert.Equal(new[] { "Update Complete" }, Ok("3.0.0.0", "PrebuiltRadio", "DotNet2003Radio"));
			AssertCopied(Path.Combine(Newer, "1.1"), "3.0.0.0");
			// The saved file is the version and then the seven flags in LoadTests order: Prebuilt
			// and DotNet2003 are true, and both toolbox boxes are false as Ok left them.
			Assert.Equal(new[] { "3.0.0.0", "False", "False", "True", "False", "True", "False", "False" },
				File.ReadAllLines(Path.Combine(Sample.Root, "config2.hji")));

			Sample.Dialog(dlg =>
			{
				Assert.Equal("3.0.0.0", LoadTests.Combo(dlg).Text);
				Assert.Equal(new[] { false, false, true, false, true, false, false }, LoadTests.Flags(dlg));
			});
		}

		[Fact]
		public void OkReportsAMissingPrecompiledFolderAndCompletes()
		{
			// With 1.1 moved, neither DLL can be copied; finally moves it back for the other
			// tests.
			Directory.Move(Path.Combine(Newer, "1.1"), Path.Combine(Newer, "moved"));
			try
			{
				string[] boxes = Ok("3.0.0.0", "PrebuiltRadio", "DotNet2003Radio");
				// There is one error box per assembly and then Update Complete, so a failed copy
				// does not stop the run.
				Assert.Equal(3, boxes.Length);
				Assert.StartsWith("There was an error updating Demo.Shared.dll.", boxes[0]);
				Assert.StartsWith("There was an error updating Demo.Grid.dll.", boxes[1]);
				Assert.Equal("Update Complete", boxes[2]);
			}
			finally
			{
				Directory.Move(Path.Combine(Newer, "moved"), Path.Combine(Newer, "1.1"));
			}
		}
	}
}
