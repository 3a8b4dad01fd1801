using System;
using Microsoft.VisualBasic;

namespace DraveTo
{
	public partial class SwapUtilityDlg
	{
		/// <summary>
		/// Connects to the VS .NET 2002 and 2003 automation objects; one that can't be created
		/// counts as not installed.
		/// </summary>
		private void SetupCompilerAccess()
		{
			dte = CreateAutomation("VisualStudio.DTE.7");
			dotnet2002available = dte != null;
			dte2003 = CreateAutomation("VisualStudio.DTE.7.1");
			dotnet2003available = dte2003 != null;
			compilerAccessComplete = true;
		}

		// The automation object of one Visual Studio version, or null where it can't be created.
		private static EnvDTE._DTE CreateAutomation(string progId)
		{
			try
			{
				return (EnvDTE._DTE)Interaction.CreateObject(progId, "");
			}
			catch
			{
				return null;
			}
		}
	}
}
