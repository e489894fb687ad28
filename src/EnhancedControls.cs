using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A control whose events can be joined at run time to a handler registered in b4p.htSubs.
	/// </summary>
	public interface IEnhancedControl {
		void AddRunTimeEvent(string eventName, string subName);
	}
	/// <summary>
	/// Joins controls' events to the handlers in b4p.htSubs. A handler is looked up when the
	/// event is raised, so a name with no entry in htSubs calls nothing.
	/// </summary>
	public class CEnhancedObject {
		public System.Collections.Hashtable htShemotAzamim = new System.Collections.Hashtable();
		private b4p b4p;
		public CEnhancedObject(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddRunTimeEvent(object control, string name, string eventName, string subName)
		{
			EventInfo ei = control.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			EventHandler handler = delegate(object sender, EventArgs e) { this.RunSub(name, subName); };
			// The handler takes any EventArgs, so it fits every event whose handler type has the
			// (object, EventArgs) form, e.g. MouseEventHandler as well as EventHandler.
			ei.AddEventHandler(control, Delegate.CreateDelegate(ei.EventHandlerType, handler.Target, handler.Method));
		}
		/// <summary>
		/// Calls the handler subName with the given arguments, as strings; sender holds the name
		/// of the control that raised the event.
		/// </summary>
		public void RunSub(string name, string subName, params object[] args)
		{
			Delegate sub = (Delegate) this.b4p.htSubs[subName];
			if (sub != null) {
				this.b4p.sender = name;
				sub.DynamicInvoke(args);
			}}
	}
	/// <summary>
	/// The form fills the screen, as on the device: app start computes every position from the
	/// screen size. What is drawn on graphics is the form's background. Closing the main form
	/// ends the program.
	/// </summary>
	public class CEnhancedForm : Form, IEnhancedControl {
		public string name;
		public Graphics graphics;
		private b4p b4p;
		public CEnhancedForm(b4p b4p)
		{
			this.b4p = b4p;
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.Bounds = Screen.PrimaryScreen.Bounds;
			this.BackgroundImage = new Bitmap(this.Width, this.Height);
			this.graphics = Graphics.FromImage(this.BackgroundImage);
		}
		/// <summary>
		/// Makes this the form that the b4p constructor runs; the first form shown is the main form.
		/// </summary>
		public void show()
		{
			if (this.b4p.mainForm == null) {
				this.b4p.mainForm = this;
			}
			this.b4p.shownForm = this;
		}
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (this == this.b4p.mainForm) {
				this.b4p.CloseProgram();
			}}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Click", this.name + "_click");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	public class CEnhancedPanel : Panel, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedPanel(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Click", this.name + "_click");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	public class CEnhancedButton : Button, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedButton(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Click", this.name + "_click");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	public class CEnhancedTextBox : TextBox, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedTextBox(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Click", this.name + "_click");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	public class CEnhancedCombo : ComboBox, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedCombo(b4p b4p)
		{
			this.b4p = b4p;
		}
		/// <summary>
		/// A change of the chosen item calls "name_selectionchanged" with its index and text.
		/// </summary>
		public void AddEvents()
		{
			this.SelectedIndexChanged += delegate(object sender, EventArgs e) {
				this.b4p.CEnhancedObject.RunSub(this.name, this.name + "_selectionchanged", this.SelectedIndex.ToString(b4p.cul), Convert.ToString(this.SelectedItem, b4p.cul));
			};
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	public class CEnhancedTimer : System.Windows.Forms.Timer, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedTimer(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Tick", this.name + "_tick");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	/// <summary>
	/// A menu item; the Text "-" makes it a separator.
	/// </summary>
	public class CEnhancedMenu : MenuItem, IEnhancedControl {
		public string name;
		private b4p b4p;
		public CEnhancedMenu(b4p b4p)
		{
			this.b4p = b4p;
		}
		/// <summary>
		/// Puts the item on the menu bar of the form named parent, or under the menu named parent.
		/// </summary>
		public void AddToObject(string parent)
		{
			object tmpObj = this.b4p.htControls[parent];
			if (tmpObj is Form) {
				if (((Form) tmpObj).Menu == null) {
					((Form) tmpObj).Menu = new MainMenu();
				}
				((Form) tmpObj).Menu.MenuItems.Add(this);
			} else {
				((MenuItem) tmpObj).MenuItems.Add(this);
			}}
		public void AddEvents()
		{
			this.AddRunTimeEvent("Click", this.name + "_click");
		}
		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.b4p.CEnhancedObject.AddRunTimeEvent(this, this.name, eventName, subName);
		}
	}
	/// <summary>
	/// The table of the program's controls and lists, by their lower-case names.
	/// </summary>
	public class CHtControls : System.Collections.Hashtable {
	}
	/// <summary>
	/// The type of b4p.numbersCompare; nothing in the program sets or calls that field.
	/// </summary>
	public class CCompareNumbers {
	}
	/// <summary>
	/// A file opened by the program; CloseProgram closes every one still open.
	/// </summary>
	public interface IStream {
		void Close();
	}
	public class CStreamReader : StreamReader, IStream {
		public CStreamReader(string path, System.Text.Encoding encoding) : base(path, encoding)
		{
		}
	}
	public class CStreamWriter : StreamWriter, IStream {
		public CStreamWriter(string path, bool append, System.Text.Encoding encoding) : base(path, append, encoding)
		{
		}
	}
}
