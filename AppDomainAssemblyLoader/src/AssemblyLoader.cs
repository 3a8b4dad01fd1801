using System;


namespace AppDomainAssemblyLoader
{
	/// <summary>
	/// Host side of AssemblyProcessor: loads an assembly in a separate AppDomain, lists its
	/// toolbox types there, and unloads that domain on Dispose.
	/// </summary>
	public class AssemblyLoader : IDisposable
	{
		private AppDomain domain;

		public string[] ProcessAssembly(string assemblyName, bool dotnet2003available)
		{
			domain = AppDomain.CreateDomain("AssemblyLoader", null, AppDomain.CurrentDomain.SetupInformation);
			AssemblyProcessor processor = (AssemblyProcessor)domain.CreateInstanceAndUnwrap(
				typeof(AssemblyProcessor).Assembly.FullName, typeof(AssemblyProcessor).FullName);
			processor.Load(assemblyName);
			return processor.Process();
		}

		public void Dispose()
		{
			if (domain != null)
				AppDomain.Unload(domain);
			domain = null;
		}
	}
}
