/*
 * Lays out a fixed-size, screen-centred dialog that holds only a wait message and has no taskbar
 * entry.
 */
using System;
using System.Windows.Forms;

namespace DraveTo
{
	/// <summary>
	/// Dialog shown while the worker thread connects to Visual Studio.
	/// </summary>
	public class Initialize : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label message;

		public Initialize()
		{
			this.message = new System.Windows.Forms.Label();
			this.message.Location = new System.Drawing.Point(16, 24);
			this.message.Size = new System.Drawing.Size(264, 16);
			this.message.Text = "Initializing, please wait...";
			this.ClientSize = new System.Drawing.Size(296, 64);
			this.Controls.Add(this.message);
			// Without a control box, the title bar shows no close, minimize or maximize buttons
			// and no system menu.
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Initialize";
		}
	}
}
