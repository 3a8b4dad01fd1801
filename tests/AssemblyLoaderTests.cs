/*
 * Runs AssemblyLoader on the sample Demo.Grid.dll, checks the type names it returns, and checks
 * that the assembly never loaded into the test's own domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AppDomainAssemblyLoader;
using Xunit;

namespace DraveTo.Tests
{
	public class AssemblyLoaderTests
	{
		[Fact]
		public void ProcessAssemblyListsOnlyVisibleComponentsInItsOwnDomain()
		{
			string grid = Path.Combine(Sample.Root, "Suite/3.0.0.0/PreCompiledAssemblies/3.0.0.0/1.1/Demo.Grid.dll");
			string name = AssemblyName.GetAssemblyName(grid).FullName;
			AssemblyLoader loader = new AssemblyLoader();
			string[] types;
			try
			{
				types = loader.ProcessAssembly(grid, true);
			}
			finally
			{
				loader.Dispose();
			}
			// The names are sorted before comparing, so the order Process returns them in doesn't
			// matter. Each name is the type's full name, a comma, then the assembly's display
			// name.
			Assert.Equal(new[] { "Demo.Grid.GridControl," + name, "Demo.Grid.GridDataSource," + name }, types.OrderBy(type => type));
			Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), assembly => assembly.GetName().Name == "Demo.Grid");
		}
	}
}
