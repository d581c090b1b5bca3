using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlroVex.Common 
{
	/// <summary>
	/// Defines a command in the "File" menu
	/// </summary>
	public class FileMenuCommand
	{
		/// <summary>
		/// Text label
		/// </summary>
		private String text;
		/// <summary>
		/// Icon
		/// </summary>
		private Image icon;
		/// <summary>
		/// Event handler for this command
		/// </summary>
		private EventHandler onExecuteCommand;
		/// <summary>
		/// Shortcut keys
		/// </summary>
		private Keys shortcutKeys;
		/// <summary>
		/// Flag that this item a separator
		/// </summary>
		private bool isSeparator;
		/// <summary>
		/// Description text for the command. It is null for a separator made by the parameterless
		/// constructor.
		/// </summary>
		private string toolTip;

		/// <summary>
		/// Creates a new instance to define a separator
		/// </summary>
		public FileMenuCommand()
		{
			// In this case we have to define a separator
			IsSeparator = true;
		}

		/// <summary>
		/// Creates a new instance to define a menu command
		/// </summary>
		/// <param name="text"></param>
		/// <param name="icon"></param>
		/// <param name="onExecuteCommand"></param>
		/// <param name="shortcutKeys"></param>
		/// <param name="toolTip"></param>
		public FileMenuCommand(String text, Image icon, EventHandler onExecuteCommand, Keys shortcutKeys, String toolTip)
		{
			// A command built this way is never a separator. Text, icon, handler and tooltip are
			// stored as given, null included.
			IsSeparator = false;
			Text = text;
			Icon = icon;
			OnExecuteCommand = onExecuteCommand;
			ShortcutKeys = shortcutKeys;
			ToolTip = toolTip;
		}

		/// <summary>
		/// Gets or sets a label to show
		/// </summary>
		public String Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Gets or sets an icon
		/// </summary>
		public Image Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		/// <summary>
		/// Gets or sets an event handler to execute the command
		/// </summary>
		public EventHandler OnExecuteCommand
		{
			get { return onExecuteCommand; }
			set { onExecuteCommand = value; }
		}

		/// <summary>
		/// Gets and sets the shortcut key
		/// </summary>
		public Keys ShortcutKeys
		{
			get { return shortcutKeys; }
			set { shortcutKeys = value; }
		}

		/// <summary>
		/// Determines that this command is a separator
		/// </summary>
		/// <value>true if a command is a separator</value>
		public bool IsSeparator
		{
			// IsSeparator stays settable after construction. A separator switched to a command
			// keeps null Text, Icon and handler and Keys.None as ShortcutKeys.
			get { return isSeparator; }
			set { isSeparator = value; }
		}

		/// <summary>
		/// Gets or sets a description
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}
	}
}
