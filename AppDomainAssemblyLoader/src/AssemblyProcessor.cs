/*
 * Loads an assembly from a path and lists its exported concrete Component types, skipping forms
 * and types marked with a non-default toolbox attribute, as "type,assembly" strings. Deriving from
 * MarshalByRefObject lets callers use it through a proxy from another application domain. Load
 * must run before Process.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;


namespace AppDomainAssemblyLoader
{
	public class AssemblyProcessor : MarshalByRefObject
	{
		private Assembly assembly;

		public AssemblyProcessor()
		{
		}	

		public void Load(string assemblyName)
		{
			assembly = Assembly.LoadFrom(assemblyName);
		}
	
		public string[] Process()
		{
			bool fShow;
			ArrayList   arList = new System.Collections.ArrayList();
			
			foreach (Type t in assembly.GetExportedTypes())
			{
				fShow = true;
				
				if( t.IsSubclassOf(typeof(Component)) 
					&& !t.IsSubclassOf(typeof(Form)) 
					&& !t.IsAbstract)
				{
					foreach(object objAttribute in t.GetCustomAttributes(true))
					{
						// Only an exact type match counts, so subclasses of ToolboxItemAttribute
						// are ignored, and any non-default instance hides the type.
						if (objAttribute.GetType() == typeof(ToolboxItemAttribute))
						{
							if(!((ToolboxItemAttribute)objAttribute).IsDefaultAttribute())
								fShow = false;	
						}
					}

					if (fShow)					
						arList.Add(t.ToString() + "," + t.Assembly.ToString());					
				}
			}
		
			return (string[])arList.ToArray(typeof(string));
			
		}
	}
}
