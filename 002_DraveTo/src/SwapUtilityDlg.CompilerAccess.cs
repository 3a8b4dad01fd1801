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
			try
			{
				dte = (EnvDTE._DTE)Interaction.CreateObject("VisualStudio.DTE.7", "");
				dotnet2002available = true;
			}
			catch
			{
			}
			try
			{
				dte2003 = (EnvDTE._DTE)Interaction.CreateObject("VisualStudio.DTE.7.1", "");
				dotnet2003available = true;
			}
			catch
			{
			}
			compilerAccessComplete = true;
		}
	}
}
