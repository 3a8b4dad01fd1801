using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace DraveTo.Tests
{
	public class VisualStudioTests
	{
		[Fact]
		public void OkAddsEachVisibleComponentToBothToolboxesOnce()
		{
			string[] files = { Path.Combine(Sample.Config, "VisualStudio.DTE.7.toolbox.txt"), Path.Combine(Sample.Config, "VisualStudio.DTE.7.1.toolbox.txt") };
			foreach (string file in files)
				File.Delete(file);
			for (int run = 0; run < 2; run++)
			{
				Assert.Equal(new[] { "Update Complete" }, OkTests.Ok("3.0.0.0", "PrebuiltRadio", "DotNet2002Radio", true));
				// One tab: the second run finds the tab that the first one added.
				foreach (string file in files)
				{
					string[] lines = File.ReadAllLines(file);
					Assert.Single(lines, line => line.StartsWith("["));
					Assert.Equal(new[] { "GridControl", "GridDataSource", "Pointer", "SharedTimer" },
						lines.Skip(1).Select(line => line.Split('\t')[0]).OrderBy(name => name, System.StringComparer.Ordinal));
				}
			}

			// Without VS .NET 2003, its toolbox box (checked by default) is passed over.
			const string vs2003 = @"SOFTWARE\Microsoft\VisualStudio\7.1";
			// Only Setup\VS with its EnvironmentPath value is recreated in finally, not the rest
			// of the 7.1 key.
			object environmentPath = Registry.LocalMachine.OpenSubKey(vs2003 + @"\Setup\VS").GetValue("EnvironmentPath");
			Registry.LocalMachine.DeleteSubKeyTree(vs2003);
			try
			{
				Assert.Equal(new[] { "Update Complete" }, OkTests.Ok("3.0.0.0", "PrebuiltRadio", "DotNet2002Radio", true));
			}
			finally
			{
				Registry.LocalMachine.CreateSubKey(vs2003 + @"\Setup\VS").SetValue("EnvironmentPath", environmentPath);
			}
		}

		[Fact]
		public void UserBuildsRewriteTheProjectToTheFrameworkAndBuildFromSource()
		{
			string src = Path.Combine(Sample.Root, "Suite/3.0.0.0/Grid/Src");
			if (Directory.Exists(Path.Combine(src, "../Bin")))
				Directory.Delete(Path.Combine(src, "../Bin"), true);

			Assert.Equal(new[] { "Update Complete" }, OkTests.Ok("3.0.0.0", "UserDebugRadio", "DotNet2002Radio"));
			// The 2002 framework gives schema 1.0 and solution format 7.00; the 2003 framework,
			// checked below, gives 2.0 and 8.00.
			AssertFormat(src, "1.0", "7.00");
			AssertBuilt(Path.Combine(src, "../Bin/Debug/Demo.Grid.dll"));

			Assert.Equal(new[] { "Update Complete" }, OkTests.Ok("3.0.0.0", "UserReleaseRadio", "DotNet2003Radio"));
			AssertFormat(src, "2.0", "8.00");
			AssertBuilt(Path.Combine(src, "../Bin/Release/Demo.Grid.dll"));
		}

		static void AssertFormat(string src, string schema, string format)
		{
			Assert.Contains("SchemaVersion = \"" + schema + "\"", File.ReadAllText(Path.Combine(src, "Demo.Grid.csproj")));
			Assert.Contains("Format Version " + format, File.ReadAllText(Path.Combine(src, "Demo.Grid.sln")));
		}

		static void AssertBuilt(string built)
		{
			byte[] bytes = File.ReadAllBytes(built);
			Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(Sample.Root, "Public/Demo.Grid.dll")));
			// Single fails unless exactly one version of Demo.Grid is cached.
			string cached = Directory.GetDirectories(Path.Combine(Sample.Gac, "mono/gac/Demo.Grid")).Single();
			Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(cached, "Demo.Grid.dll")));
		}
	}
}
