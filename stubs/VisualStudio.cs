// Stand-in for Visual Studio .NET 2002 and 2003 automation (ProgIds VisualStudio.DTE.7 and
// VisualStudio.DTE.7.1): a toolbox of tabs and items, kept per version in a plain text file under
// the user's application-data folder, read when created and written at Quit. A version counts as
// installed while its key SOFTWARE\Microsoft\VisualStudio\7.0 or 7.1 is in the registry. Members
// that the assembly manager never calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.Win32;

namespace VisualStudioStandIn
{
	[ProgId("VisualStudio.DTE.7")]
	public class StandInDTE2002 : StandInDTE
	{
		public StandInDTE2002() : base("VisualStudio.DTE.7", "7.0") {}
	}

	[ProgId("VisualStudio.DTE.7.1")]
	public class StandInDTE2003 : StandInDTE
	{
		public StandInDTE2003() : base("VisualStudio.DTE.7.1", "7.1") {}
	}

	public abstract class StandInDTE : _DTE
	{
		readonly string file;
		readonly StandInBox box = new StandInBox();

		// Each tab is a line "[name]", followed by a line "name<TAB>data" for each of its items.
		protected StandInDTE(string progId, string version)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\" + version))
				if (key == null)
					throw new COMException(progId + " is not registered.");
			file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), progId + ".toolbox.txt");
			if (!File.Exists(file))
				return;
			StandInTab tab = null;
			foreach (string line in File.ReadAllLines(file))
				if (line.StartsWith("[") && line.EndsWith("]"))
					box.Tabs.Add(tab = new StandInTab(line.Substring(1, line.Length - 2)));
				else if (line.Length > 0)
					tab.Items.Add(new StandInItem(tab.Items, line.Split('\t')[0], line.Substring(line.IndexOf('\t') + 1)));
		}

		public Windows Windows => new StandInWindows(box);

		public void ExecuteCommand(string CommandName, string CommandArgs = "")
		{
			// The stand-in has no Properties window to open; any other command is unknown to it.
			if (CommandName != "View.PropertiesWindow")
				throw new ArgumentException("Command \"" + CommandName + "\" is not available.");
		}

		/// <summary>
		/// This only writes the toolbox to its file, and the object stays usable; Visual Studio's
		/// Quit closes the IDE.
		/// </summary>
		public void Quit()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			using (StreamWriter writer = File.CreateText(file))
				foreach (StandInTab tab in box.Tabs)
				{
					writer.WriteLine("[" + tab.Name + "]");
					foreach (StandInItem item in tab.Items)
						writer.WriteLine(item.Name + "\t" + item.Data);
				}
		}

		/// <summary>
		/// Every explicit DTE member from here on throws NotSupportedException, where Visual
		/// Studio's DTE returns the value or does the action.
		/// </summary>
		string DTE.Name => throw new NotSupportedException();
		string DTE.FileName => throw new NotSupportedException();
		string DTE.Version => throw new NotSupportedException();
		object DTE.CommandBars => throw new NotSupportedException();
		Events DTE.Events => throw new NotSupportedException();
		AddIns DTE.AddIns => throw new NotSupportedException();
		Window DTE.MainWindow => throw new NotSupportedException();
		Window DTE.ActiveWindow => throw new NotSupportedException();
		vsDisplay DTE.DisplayMode { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		Solution DTE.Solution => throw new NotSupportedException();
		Commands DTE.Commands => throw new NotSupportedException();
		SelectedItems DTE.SelectedItems => throw new NotSupportedException();
		string DTE.CommandLineArguments => throw new NotSupportedException();
		DTE DTE.DTE => throw new NotSupportedException();
		int DTE.LocaleID => throw new NotSupportedException();
		WindowConfigurations DTE.WindowConfigurations => throw new NotSupportedException();
		Documents DTE.Documents => throw new NotSupportedException();
		Document DTE.ActiveDocument => throw new NotSupportedException();
		Globals DTE.Globals => throw new NotSupportedException();
		StatusBar DTE.StatusBar => throw new NotSupportedException();
		string DTE.FullName => throw new NotSupportedException();
		bool DTE.UserControl { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		ObjectExtenders DTE.ObjectExtenders => throw new NotSupportedException();
		Find DTE.Find => throw new NotSupportedException();
		vsIDEMode DTE.Mode => throw new NotSupportedException();
		ItemOperations DTE.ItemOperations => throw new NotSupportedException();
		UndoContext DTE.UndoContext => throw new NotSupportedException();
		Macros DTE.Macros => throw new NotSupportedException();
		object DTE.ActiveSolutionProjects => throw new NotSupportedException();
		DTE DTE.MacrosIDE => throw new NotSupportedException();
		string DTE.RegistryRoot => throw new NotSupportedException();
		DTE DTE.Application => throw new NotSupportedException();
		ContextAttributes DTE.ContextAttributes => throw new NotSupportedException();
		SourceControl DTE.SourceControl => throw new NotSupportedException();
		bool DTE.SuppressUI { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		Debugger DTE.Debugger => throw new NotSupportedException();
		string DTE.Edition => throw new NotSupportedException();
		object DTE.GetObject(string Name) => throw new NotSupportedException();
		Properties DTE.get_Properties(string Category, string Page) => throw new NotSupportedException();
		Window DTE.OpenFile(string ViewKind, string FileName) => throw new NotSupportedException();
		bool DTE.get_IsOpenFile(string ViewKind, string FileName) => throw new NotSupportedException();
		wizardResult DTE.LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotSupportedException();
		string DTE.SatelliteDllPath(string Path, string Name) => throw new NotSupportedException();
	}

	class StandInWindows : Windows
	{
		readonly Window toolbox;

		public StandInWindows(StandInBox box)
		{
			toolbox = new StandInWindow(box);
		}

		/// <summary>
		/// Only the toolbox kind is found; Visual Studio's Windows.Item also returns its other
		/// windows.
		/// </summary>
		public Window Item(object index)
		{
			if (Constants.vsWindowKindToolbox.Equals(index))
				return toolbox;
			throw new ArgumentException("No such window: " + index);
		}

		/// <summary>
		/// Count, enumeration and tool-window creation throw here, unlike Visual Studio's Windows
		/// collection.
		/// </summary>
		int Windows.Count => throw new NotSupportedException();
		DTE Windows.DTE => throw new NotSupportedException();
		DTE Windows.Parent => throw new NotSupportedException();
		IEnumerator Windows.GetEnumerator() => throw new NotSupportedException();
		IEnumerator IEnumerable.GetEnumerator() => throw new NotSupportedException();
		Window Windows.CreateToolWindow(AddIn AddInInst, string ProgID, string Caption, string GuidPosition, ref object DocObj) => throw new NotSupportedException();
		Window Windows.CreateLinkedWindowFrame(Window Window1, Window Window2, vsLinkedWindowType Link) => throw new NotSupportedException();
	}

	class StandInWindow : Window
	{
		public StandInWindow(object content)
		{
			Object = content;
		}

		public object Object { get; }

		/// <summary>
		/// All Window members but Object throw, where a real window reports its position, caption,
		/// kind and state.
		/// </summary>
		Windows Window.Collection => throw new NotSupportedException();
		bool Window.Visible { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		int Window.Left { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		int Window.Top { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		int Window.Width { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		int Window.Height { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		vsWindowState Window.WindowState { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		vsWindowType Window.Type => throw new NotSupportedException();
		LinkedWindows Window.LinkedWindows => throw new NotSupportedException();
		Window Window.LinkedWindowFrame => throw new NotSupportedException();
		IntPtr Window.HWnd => throw new NotSupportedException();
		string Window.Kind => throw new NotSupportedException();
		string Window.ObjectKind => throw new NotSupportedException();
		ProjectItem Window.ProjectItem => throw new NotSupportedException();
		Project Window.Project => throw new NotSupportedException();
		DTE Window.DTE => throw new NotSupportedException();
		Document Window.Document => throw new NotSupportedException();
		object Window.Selection => throw new NotSupportedException();
		bool Window.Linkable { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		string Window.Caption { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		bool Window.IsFloating { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		bool Window.AutoHides { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		ContextAttributes Window.ContextAttributes => throw new NotSupportedException();
		void Window.SetFocus() => throw new NotSupportedException();
		void Window.SetKind(vsWindowType eKind) => throw new NotSupportedException();
		void Window.Detach() => throw new NotSupportedException();
		void Window.Attach(IntPtr lWindowHandle) => throw new NotSupportedException();
		object Window.get_DocumentData(string bstrWhichData) => throw new NotSupportedException();
		void Window.Activate() => throw new NotSupportedException();
		void Window.Close(vsSaveChanges SaveChanges) => throw new NotSupportedException();
		void Window.SetSelectionContainer(ref object[] Objects) => throw new NotSupportedException();
		void Window.SetTabPicture(object Picture) => throw new NotSupportedException();
	}

	class StandInBox : ToolBox
	{
		public readonly StandInTabs Tabs = new StandInTabs();

		public ToolBoxTabs ToolBoxTabs => Tabs;

		/// <summary>
		/// The DTE, parent window and active tab throw here, where Visual Studio's toolbox returns
		/// them.
		/// </summary>
		DTE ToolBox.DTE => throw new NotSupportedException();
		Window ToolBox.Parent => throw new NotSupportedException();
		ToolBoxTab ToolBox.ActiveTab => throw new NotSupportedException();
	}

	class StandInTabs : List<StandInTab>, ToolBoxTabs
	{
		// As in Visual Studio, a new tab holds one item, the Pointer.
		public ToolBoxTab Add(string Name)
		{
			StandInTab tab = new StandInTab(Name);
			tab.Items.Add(new StandInItem(tab.Items, "Pointer", ""));
			Add(tab);
			return tab;
		}

		IEnumerator ToolBoxTabs.GetEnumerator() => GetEnumerator();

		DTE ToolBoxTabs.DTE => throw new NotSupportedException();
		ToolBox ToolBoxTabs.Parent => throw new NotSupportedException();
		ToolBoxTab ToolBoxTabs.Item(object index) => throw new NotSupportedException();
	}

	class StandInTab : ToolBoxTab
	{
		public readonly StandInItems Items = new StandInItems();

		public StandInTab(string name)
		{
			Name = name;
		}

		public string Name { get; set; }

		public ToolBoxItems ToolBoxItems => Items;

		// The stand-in shows no tab, so there is nothing to bring forward.
		public void Activate() {}

		ToolBoxTabs ToolBoxTab.Collection => throw new NotSupportedException();
		DTE ToolBoxTab.DTE => throw new NotSupportedException();
		bool ToolBoxTab.ListView { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		void ToolBoxTab.Delete() => throw new NotSupportedException();
	}

	class StandInItems : List<StandInItem>, ToolBoxItems
	{
		// Item by its 1-based index.
		public ToolBoxItem Item(object index) => this[(int)index - 1];

		// An item in the .NET component format, whose data is an assembly-qualified type name, is
		// named by the type's short name.
		public ToolBoxItem Add(string Name, object Data, vsToolBoxItemFormat Format = vsToolBoxItemFormat.vsToolBoxItemFormatText)
		{
			if (Format == vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent)
			{
				Name = Data.ToString().Split(',')[0];
				Name = Name.Substring(Name.LastIndexOf('.') + 1);
			}
			StandInItem item = new StandInItem(this, Name, Data.ToString());
			Add(item);
			return item;
		}

		IEnumerator ToolBoxItems.GetEnumerator() => GetEnumerator();

		ToolBoxTab ToolBoxItems.Parent => throw new NotSupportedException();
		DTE ToolBoxItems.DTE => throw new NotSupportedException();
		ToolBoxItem ToolBoxItems.SelectedItem => throw new NotSupportedException();
	}

	class StandInItem : ToolBoxItem
	{
		readonly StandInItems items;
		public readonly string Data;

		public StandInItem(StandInItems items, string name, string data)
		{
			this.items = items;
			Name = name;
			Data = data;
		}

		public string Name { get; set; }

		public void Delete() => items.Remove(this);

		// The stand-in shows no toolbox, so selecting changes nothing.
		public void Select() {}

		ToolBoxItems ToolBoxItem.Collection => throw new NotSupportedException();
		DTE ToolBoxItem.DTE => throw new NotSupportedException();
	}
}
