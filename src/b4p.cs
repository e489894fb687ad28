/*
 * Runs a weekly class-schedule viewer and editor for a Windows Forms screen, built on the Dbasic
 * enhanced-control library. The constructor registers the event subs, builds a form with a panel
 * and menus, then sets row and column counts and builds a 12×3 grid of text boxes plus side
 * buttons. It also loads the CSV files found in the scdPPC folder into a combo box. Choosing a
 * file fills the grid and the per-weekday table `var__main_scdvalue`, and a one-second timer
 * highlights the current period or break. Navigation buttons move the third column through the
 * seven weekdays, and Save writes the table back to the CSV. Controls, subs and open streams are
 * shared through the `htControls`, `htSubs` and `htStreams` hashtables, keyed by lowercase names.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using System.IO;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Globalization;
namespace Dbasic {
	/// <summary>
	/// Holds all program state and every handler. `Main` creates exactly one instance, and its
	/// constructor runs the whole program, including the message loop.
	/// </summary>
	public class b4p {
		public CEnhancedForm mainForm;
		public CEnhancedForm shownForm;
		public CEnhancedObject CEnhancedObject;
		public System.Collections.CaseInsensitiveComparer caseNotCompare;
		public System.Collections.Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Set once the program is closing or the user declines to continue after an error.
		/// `ShowError` then returns at once without showing further dialogs.
		/// </summary>
		public bool quitFlag;
		private Other Other;
		private object[] localVars;
		public string dateFormat;
		public string timeFormat;
		public string b4pdir;
		public static string cPPC;
		private Dbasic.EnhancedControls.CEnhancedForm __main_frmscd;
		private Dbasic.EnhancedControls.CEnhancedPanel __main_panelscd;
		private System.Collections.ArrayList __main_arraylist1;
		private Dbasic.EnhancedControls.CEnhancedTimer __main_timerscd;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menscd;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menunew;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menuquit;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menusplit;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menuabout;
		private Dbasic.EnhancedControls.CEnhancedMenu __main_menuupdown;
		/// <summary>
		/// Scratch array reused for the result of splitting a CSV line on commas, or a time range
		/// on '-'. It is overwritten by each split.
		/// </summary>
		private string[] var__main_words;
		/// <summary>
		/// Schedule table indexed [row, column], with row 1..12 and column 1..9 used and index 0
		/// left empty. Columns 3..9 hold Monday..Sunday, so a weekday value w lives in column w +
		/// 2.
		/// </summary>
		private string[,] var__main_scdvalue;
		/// <summary>
		/// Weekday currently shown in the third grid column: 1 = Monday through 7 = Sunday. The
		/// back and next buttons keep it within that range.
		/// </summary>
		private int var__main_weekvalue;
		/// <summary>
		/// File name (without folder) of the schedule CSV selected in the combo. It is initialised
		/// from SchedulePPC.ini and saved back there by `btnsave`.
		/// </summary>
		private string var__main_scdfile = "";
		/// <summary>
		/// Row and column counts kept as strings, as the rest of the code does with numbers, and
		/// parsed with `cul` wherever they are used. An empty string counts as zero.
		/// </summary>
		private string var__main_row = "";
		private string var__main_col = "";
		public System.Threading.Thread tdRunning;
		public System.Exception lastError;
		private string[] var__main_args;
		public System.Drawing.Color transColor = System.Drawing.Color.Violet;
		public System.Drawing.SolidBrush foreBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Violet);
		/// <summary>
		/// Maps each sub name to a delegate. The delegate type follows the parameter count: `del0`
		/// takes none, `del1` one string, `del2` two strings. Every delegate returns a string.
		/// </summary>
		public System.Collections.Hashtable htSubs = new System.Collections.Hashtable();
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);
		/// <summary>
		/// Registry of all named controls, the array list and the form, keyed by lowercase name.
		/// Handlers reach grid cells only through this table, so key construction must stay
		/// consistent.
		/// </summary>
		public CHtControls htControls = new CHtControls();
		public System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
		public string sender = "";
		/// <summary>
		/// Open reader/writer streams keyed by handle name. Every use here adds "_main_c1", so each
		/// block must close and remove it before the next `Add`, or `Hashtable.Add` throws on the
		/// duplicate key.
		/// </summary>
		public System.Collections.Hashtable htStreams = new System.Collections.Hashtable();
		private System.Random rnd = new System.Random();
		/// <summary>
		/// Fixed en-US culture without user overrides. Every number written or parsed as a string
		/// uses it, so the decimal separator is always '.'.
		/// </summary>
		public static CultureInfo cul = new System.Globalization.CultureInfo("en-US", false);
		/// <summary>
		/// Layout factors applied to screen bounds and offsets. They all start at 1, so with no
		/// other changes the expressions reduce to raw screen pixels.
		/// </summary>
		public static double scaleX = 1, scaleY = 1, fixX = 1, fixY = 1;
		public static bool autoScale = false;
		/// <summary>
		/// Entry point. All work happens inside the constructor, which does not return until the
		/// shown form is closed.
		/// </summary>
		static void Main(string[] args)
		{
			new b4p(args);
		}
		/// <summary>
		/// Attaches an event sub at run time. Controls implementing `IEnhancedControl` handle it
		/// themselves; any other object is passed, with its name, to `CEnhancedObject`.
		/// </summary>
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			if (htControls[name] is IEnhancedControl) {
				((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
				return;
			}
			CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
		}
		/// <summary>
		/// BASIC-style equality where an empty string and "0" count as equal in either order. For
		/// example, ("", "0") and ("0", "") both return true, while ("1", "01") returns false.
		/// </summary>
		public bool CompareEqual(string lSide, string rSide)
		{
			if ((lSide == "" & rSide == "0") | (lSide == "0" & rSide == "")) {
				return true;
			} else {
				return lSide == rSide;
			}}
		public bool LCompareEqual(string lSide, string rSide)
		{
			if (lSide == "" & rSide == "0") {
				return true;
			} else {
				return lSide == rSide;
			}}
		/// <summary>
		/// Mirror of `LCompareEqual`: only "0" on the left against "" on the right gets the special
		/// match. Otherwise it is plain string equality.
		/// </summary>
		public bool RCompareEqual(string lSide, string rSide)
		{
			if (lSide == "0" & rSide == "") {
				return true;
			} else {
				return lSide == rSide;
			}}
		/// <summary>
		/// Reports an exception from a sub and asks whether to continue. It returns true when the
		/// program is quitting, whether because `quitFlag` was already set or because the user
		/// chose No.
		/// </summary>
		public bool ShowError(Exception ex, string subName)
		{
			Cursor.Current = Cursors.Default;
			// Once quitting, it returns before touching timers or showing a dialog. This keeps
			// errors raised during shutdown from stacking more message boxes.
			if (quitFlag) {
				return true;
			}
			System.Collections.ArrayList tmListT = new System.Collections.ArrayList();
			object tmpObj;
			// Pauses every running timer while the modal box is open, so a tick such as the
			// one-second schedule timer cannot raise the same error again behind the dialog. Only
			// timers that were enabled are remembered.
			foreach (System.Collections.DictionaryEntry de in htControls) {
				tmpObj = de.Value;
				if (tmpObj is System.Windows.Forms.Timer && (((System.Windows.Forms.Timer) tmpObj).Enabled)) {
					((System.Windows.Forms.Timer) tmpObj).Enabled = false;
					tmListT.Add(tmpObj);
				}}
			// Choosing No sets `quitFlag` and closes the main form if there is one. The paused
			// timers are left disabled.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No) {
				quitFlag = true;
				if (mainForm != null) {
					mainForm.Close();
				}
				return true;
			}
			// Continuing restores only the timers this call disabled. Timers that were already
			// stopped stay stopped.
			foreach (System.Windows.Forms.Timer t in tmListT) {
				t.Enabled = true;
			}
			return false;
		}
		/// <summary>
		/// Tears down program resources. It sets `quitFlag` first so that errors raised while
		/// disposing go through the early return in `ShowError`.
		/// </summary>
		public void CloseProgram()
		{
			quitFlag = true;
			shownForm = null;
			if (CEnhancedObject.htShemotAzamim != null) {
				CEnhancedObject.htShemotAzamim.Clear();
			}
			// Closes every open stream before clearing the table. No file handle outlives the
			// program.
			foreach (System.Collections.DictionaryEntry de in htStreams) {
				((IStream)de.Value).Close();
			}
			htStreams.Clear();
			object ctrl;
			foreach (System.Collections.DictionaryEntry de in htControls) {
				ctrl = de.Value;
				// Closes secondary forms but not `mainForm` itself, and stops timers so none ticks
				// against disposed controls.
				if (ctrl is CEnhancedForm && ctrl != mainForm) {
					((CEnhancedForm) ctrl).Close();
				} else if (ctrl is System.Windows.Forms.Timer) {
					((System.Windows.Forms.Timer) ctrl).Enabled = false;
				}
				// Disposes every disposable entry and ignores any exception, so one failing
				// control does not stop cleanup of the rest.
				try {
					if (ctrl != null && ctrl is IDisposable) {
						((IDisposable) ctrl).Dispose();
					}
				} catch {
				}
			}
			// Empties the registry; any lookup by name after this returns null.
			htControls.Clear();
			GC.Collect();
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Runs the whole program: set up the environment, build controls, run the start-up sub,
		/// then enter the Windows Forms loop. Any exception escaping these steps is shown once as a
		/// load error.
		/// </summary>
		public b4p(string[] args)
		{
			try {
				this.CEnhancedObject = new CEnhancedObject(this);
				this.Other = new Other(this);
				this.dateFormat = "MM/dd/yyyy";
				this.timeFormat = "HH:mm";
				// Records the thread that started the program.
				this.tdRunning = System.Threading.Thread.CurrentThread;
				// CodeBase is a URI; the "file:\" prefix (Windows) or "file:" (Mono, "file:/dir") is
				// removed to get a plain directory. cPPC is "false" only when that prefix is present
				// and the platform is not Windows CE.
				this.b4pdir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
				cPPC = "true";
				if (this.b4pdir.StartsWith("file:")) {
					this.b4pdir = this.b4pdir.Remove(0, this.b4pdir.StartsWith("file:\\") ? 6 : 5);
					if (System.Environment.OSVersion.Platform != PlatformID.WinCE) {
						cPPC = "false";
					}}
				// Stores the platform flag, this instance and two settings in named data slots of
				// the current thread. `Thread.GetData` with the same slot name reads them back on
				// this thread.
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("cPPC"), bool.Parse(cPPC));
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("optimized"), true);
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("b4p"), this);
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("version"), 6.9);
				this.var__main_args = args;
				autoScale = true;
				// Order matters here. `initialize` creates the form, panel, timer and list that
				// `_globals` and `__main_app_start` depend on. `_globals` must set `var__main_row`
				// before `__main_app_start` builds that many grid rows.
				this.initialize();
				this._globals();
				this.__main_app_start();
				// The message loop starts only if a form was recorded as shown during start-up.
				// Otherwise the constructor simply returns and the program ends.
				if (shownForm != null) {
					Application.Run(shownForm);
				}
			} catch (Exception e) {
				MessageBox.Show("Error loading program.\n" + e.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}}
		/// <summary>
		/// Sets global defaults: an empty word array, a 13×10 table so that indexes 1..12 and 1..9
		/// are valid, 12 rows and 9 columns.
		/// </summary>
		private string _globals()
		{
			this.var__main_words = new string[0];
			// Sized one larger in each dimension because the code indexes rows from 1 and columns
			// from 1, never using index 0.
			this.var__main_scdvalue = new string[13, 10];
			this.var__main_row = "12";
			this.var__main_col = "9";
			return "";
		}
		/// <summary>
		/// Shows the form, sizes the panel to the screen and lays out the side buttons, the file
		/// combo and a row-by-three grid of text boxes. It then starts the clock timer, reads the
		/// last-used file name and fills the combo.
		/// </summary>
		private string __main_app_start()
		{
			string var__main_w1 = "";
			string var__main_w2 = "";
			string var__main_w3 = "";
			string var__main_bw = "";
			string var__main_h = "";
			string var__main_i = "";
			string var__main_line = "";
			string var__main_parent;
			try {
				// The form is shown before its panel is resized and filled, so the new controls
				// are added to a form that is already visible.
				this.__main_frmscd.show();
				// The panel takes the full screen width and the screen height minus 52 scaled
				// pixels. Dividing by `fixX` and multiplying back leaves the width unchanged while
				// `fixX` is 1.
				this.__main_panelscd.Width = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX * fixX);
				this.__main_panelscd.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * fixY);
				// Column widths are fractions of a 240-pixel-wide design: 20, 100 and 50 for the
				// three text columns and 55 for buttons. On a 480-pixel-wide screen with `fixX` =
				// 1 they become "40", "200", "100" and "110", stored as invariant strings.
				var__main_w1 = (20 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX) / 240).ToString(cul);
				var__main_w2 = (100 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX) / 240).ToString(cul);
				var__main_w3 = (50 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX) / 240).ToString(cul);
				var__main_bw = (55 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX) / 240).ToString(cul);
				// Row height is 23 parts of a 348-unit design height taken from the usable height.
				// For a 640-pixel screen with `scaleY` = 1: (640 − 52) × 23 / 348 ≈ 38.86, which
				// becomes 38 when cast at use.
				var__main_h = (23 * ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY) / 348).ToString(cul);
				var__main_parent = "_main_panelscd".ToLower(cul);
				// The side controls are stacked at design heights 0, 50, 100, 150, 200 and 250 out
				// of 348. Each is 22 units tall, so they sit in a column to the right of the grid.
				CEnhancedButton var__main_btnnow = new CEnhancedButton(this);
				var__main_btnnow.name = "_" + Dbasic.Other.FixRuntimeControlName("BtnNow", "main").ToLower(cul);
				// Buttons start at 96% of (screen width − button width). With 480 and 110 that
				// gives (int)(0.96 × 370) = 355, leaving a 15-pixel right margin.
				var__main_btnnow.Left = (int)(0.96 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul))));
				var__main_btnnow.Top = 0;
				var__main_btnnow.Width = (int)(var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul));
				var__main_btnnow.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_btnnow.Text = "";
				// Builds opaque ARGB (255, 212, 208, 200) by shifting each byte into place. The
				// `unchecked` cast is needed because the alpha byte sets the sign bit of the int.
				var__main_btnnow.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 212 << 16 | (uint) 208 << 8 | (uint) 200)));
				var__main_btnnow.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_btnnow);
				// Removing before adding keeps `Hashtable.Add` from throwing if a control with the
				// same name was registered earlier.
				this.htControls.Remove(var__main_btnnow.name);
				this.htControls.Add(var__main_btnnow.name, var__main_btnnow);
				var__main_btnnow.AddEvents();
				var__main_parent = "_main_panelscd".ToLower(cul);
				CEnhancedButton var__main_btnback = new CEnhancedButton(this);
				var__main_btnback.name = "_" + Dbasic.Other.FixRuntimeControlName("BtnBack", "main").ToLower(cul);
				var__main_btnback.Left = (int)(0.96 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul))));
				var__main_btnback.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 50 / 348);
				var__main_btnback.Width = (int)(var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul));
				var__main_btnback.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_btnback.Text = "上一天";
				var__main_btnback.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 212 << 16 | (uint) 208 << 8 | (uint) 200)));
				var__main_btnback.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_btnback);
				this.htControls.Remove(var__main_btnback.name);
				this.htControls.Add(var__main_btnback.name, var__main_btnback);
				var__main_btnback.AddEvents();
				var__main_parent = "_main_panelscd".ToLower(cul);
				CEnhancedButton var__main_btnnext = new CEnhancedButton(this);
				var__main_btnnext.name = "_" + Dbasic.Other.FixRuntimeControlName("BtnNext", "main").ToLower(cul);
				var__main_btnnext.Left = (int)(0.96 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul))));
				var__main_btnnext.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 100 / 348);
				var__main_btnnext.Width = (int)(var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul));
				var__main_btnnext.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_btnnext.Text = "下一天";
				var__main_btnnext.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 212 << 16 | (uint) 208 << 8 | (uint) 200)));
				var__main_btnnext.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_btnnext);
				this.htControls.Remove(var__main_btnnext.name);
				this.htControls.Add(var__main_btnnext.name, var__main_btnnext);
				var__main_btnnext.AddEvents();
				var__main_parent = "_main_panelscd".ToLower(cul);
				CEnhancedCombo var__main_comfile = new CEnhancedCombo(this);
				var__main_comfile.name = "_" + Dbasic.Other.FixRuntimeControlName("ComFile", "main").ToLower(cul);
				// The combo is 12 pixels wider than the buttons and ends 0 pixels from the right
				// edge: left = width − bw − 12, width = bw + 12.
				var__main_comfile.Left = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul)) - 12);
				var__main_comfile.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 150 / 348);
				var__main_comfile.Width = (int)((var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul)) + 12);
				var__main_comfile.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_comfile.BackColor = System.Drawing.Color.White;
				var__main_comfile.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_comfile);
				this.htControls.Remove(var__main_comfile.name);
				this.htControls.Add(var__main_comfile.name, var__main_comfile);
				var__main_comfile.AddEvents();
				var__main_parent = "_main_panelscd".ToLower(cul);
				CEnhancedButton var__main_btnsave = new CEnhancedButton(this);
				var__main_btnsave.name = "_" + Dbasic.Other.FixRuntimeControlName("BtnSave", "main").ToLower(cul);
				var__main_btnsave.Left = (int)(0.96 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul))));
				var__main_btnsave.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 200 / 348);
				var__main_btnsave.Width = (int)(var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul));
				var__main_btnsave.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_btnsave.Text = "保存";
				var__main_btnsave.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 212 << 16 | (uint) 208 << 8 | (uint) 200)));
				var__main_btnsave.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_btnsave);
				this.htControls.Remove(var__main_btnsave.name);
				this.htControls.Add(var__main_btnsave.name, var__main_btnsave);
				var__main_btnsave.AddEvents();
				var__main_parent = "_main_panelscd".ToLower(cul);
				CEnhancedButton var__main_btnexit = new CEnhancedButton(this);
				var__main_btnexit.name = "_" + Dbasic.Other.FixRuntimeControlName("BtnExit", "main").ToLower(cul);
				var__main_btnexit.Left = (int)(0.96 * (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / fixX - (var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul))));
				var__main_btnexit.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 250 / 348);
				var__main_btnexit.Width = (int)(var__main_bw == "" ? 0 : double.Parse(var__main_bw, cul));
				var__main_btnexit.Height = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY * 22 / 348);
				var__main_btnexit.Text = "退出";
				var__main_btnexit.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 212 << 16 | (uint) 208 << 8 | (uint) 200)));
				var__main_btnexit.ForeColor = System.Drawing.Color.Black;
				((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_btnexit);
				this.htControls.Remove(var__main_btnexit.name);
				this.htControls.Add(var__main_btnexit.name, var__main_btnexit);
				var__main_btnexit.AddEvents();
				// Builds row i (1..12) of three text boxes named TxtScd{i}1, TxtScd{i}2 and
				// TxtScd{i}3. The handlers rebuild these names to find cells, so row and column
				// digits are concatenated with nothing between them.
				double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
					var__main_i = var__main_fV0.ToString(cul);
					var__main_parent = "_main_panelscd".ToLower(cul);
					CEnhancedTextBox var__main_txt1 = new CEnhancedTextBox(this);
					// Cell names concatenate row and column digits directly. For example row 12
					// column 3 is "TxtScd123", and the handlers rebuild that same string to find
					// the cell.
					var__main_txt1.name = "_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_i + "1", "main").ToLower(cul);
					var__main_txt1.Left = 0;
					// Rows stack from the panel top with no gap: row i starts at h × (i − 1). With
					// h ≈ 38.86, row 3 starts at (int)77.72 = 77.
					var__main_txt1.Top = (int)((var__main_h == "" ? 0 : double.Parse(var__main_h, cul)) * (var__main_fV0 - 1));
					var__main_txt1.Width = (int)(var__main_w1 == "" ? 0 : double.Parse(var__main_w1, cul));
					var__main_txt1.Height = (int)(var__main_h == "" ? 0 : double.Parse(var__main_h, cul));
					var__main_txt1.Text = "";
					var__main_txt1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
					var__main_txt1.ForeColor = System.Drawing.Color.Black;
					((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_txt1);
					this.htControls.Remove(var__main_txt1.name);
					this.htControls.Add(var__main_txt1.name, var__main_txt1);
					var__main_txt1.AddEvents();
					// The font is changed to size 11 after the control is added and its events
					// attached; the font name and style are kept.
					var__main_txt1.Font = new Font(var__main_txt1.Font.Name, 11, var__main_txt1.Font.Style);
					var__main_parent = "_main_panelscd".ToLower(cul);
					CEnhancedTextBox var__main_txt2 = new CEnhancedTextBox(this);
					var__main_txt2.name = "_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_i + "2", "main").ToLower(cul);
					var__main_txt2.Left = (int)(var__main_w1 == "" ? 0 : double.Parse(var__main_w1, cul));
					var__main_txt2.Top = (int)((var__main_h == "" ? 0 : double.Parse(var__main_h, cul)) * (var__main_fV0 - 1));
					var__main_txt2.Width = (int)(var__main_w2 == "" ? 0 : double.Parse(var__main_w2, cul));
					var__main_txt2.Height = (int)(var__main_h == "" ? 0 : double.Parse(var__main_h, cul));
					var__main_txt2.Text = "";
					var__main_txt2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
					var__main_txt2.ForeColor = System.Drawing.Color.Black;
					((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_txt2);
					this.htControls.Remove(var__main_txt2.name);
					this.htControls.Add(var__main_txt2.name, var__main_txt2);
					var__main_txt2.AddEvents();
					var__main_txt2.Font = new Font(var__main_txt2.Font.Name, 11, var__main_txt2.Font.Style);
					var__main_parent = "_main_panelscd".ToLower(cul);
					CEnhancedTextBox var__main_txt3 = new CEnhancedTextBox(this);
					var__main_txt3.name = "_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_i + "3", "main").ToLower(cul);
					var__main_txt3.Left = (int)((var__main_w1 == "" ? 0 : double.Parse(var__main_w1, cul)) + (var__main_w2 == "" ? 0 : double.Parse(var__main_w2, cul)));
					var__main_txt3.Top = (int)((var__main_h == "" ? 0 : double.Parse(var__main_h, cul)) * (var__main_fV0 - 1));
					var__main_txt3.Width = (int)(var__main_w3 == "" ? 0 : double.Parse(var__main_w3, cul));
					var__main_txt3.Height = (int)(var__main_h == "" ? 0 : double.Parse(var__main_h, cul));
					var__main_txt3.Text = "";
					var__main_txt3.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
					var__main_txt3.ForeColor = System.Drawing.Color.Black;
					((Control) this.htControls["_" + var__main_parent]).Controls.Add(var__main_txt3);
					this.htControls.Remove(var__main_txt3.name);
					this.htControls.Add(var__main_txt3.name, var__main_txt3);
					var__main_txt3.AddEvents();
					var__main_txt3.Font = new Font(var__main_txt3.Font.Name, 11, var__main_txt3.Font.Style);
				}
				// The one-second timer starts only now, after every grid cell exists. Its tick
				// handler looks cells up by name and would fail on missing ones.
				this.__main_timerscd.Enabled = bool.Parse("true".ToLower(cul));
				// If SchedulePPC.ini exists, its first line is taken as the last-used schedule
				// file name. An empty file yields the "@eof@" marker, which matches no combo item.
				if ((System.IO.File.Exists(Path.Combine(b4pdir, "SchedulePPC.ini"))).ToString(cul).ToLower(cul) == "true") {
					htStreams.Add("_main_c1", new CStreamReader(Path.Combine(b4pdir, "SchedulePPC.ini"), System.Text.Encoding.UTF8));
					// `ReadLine` returns null at end of file, and the code replaces that with
					// "@eof@"; the same convention is used in `__main_scd`.
					this.var__main_scdfile = ((var__main_line = ((StreamReader) this.htStreams["_main_c1"]).ReadLine()) == null ? "@eof@" : var__main_line);
					if (htStreams.Contains("_main_c1")) {
						((IStream) htStreams["_main_c1"]).Close();
						htStreams.Remove("_main_c1");
						System.GC.Collect();
					}}
				// The array list is passed by its registry name. After the call it is read as
				// holding paths of the .csv files in the scdPPC folder, and its string result is
				// discarded.
				this.Other.FileSearch("__main_arraylist1", "scdPPC", "*.csv").ToString(cul);
				double var__main_fI1 = this.__main_arraylist1.Count - 1;
				for (double var__main_fV1 = 0; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
					((CEnhancedCombo) this.htControls["__main_comfile"]).Items.Add(Path.GetFileName(this.__main_arraylist1[(int)var__main_fV1].ToString()));
					// Selects the combo entry whose file name equals the stored name. If several
					// entries match, the last one wins, because the loop keeps overwriting
					// `SelectedIndex`.
					if (this.LCompareEqual(this.var__main_scdfile, ((CEnhancedCombo) this.htControls["__main_comfile"]).Items[(int)var__main_fV1].ToString())) {
						((CEnhancedCombo) this.htControls["__main_comfile"]).SelectedIndex = (int)var__main_fV1;
					}
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_app_start");
				return "";
			}}
		/// <summary>
		/// Loads schedule file fn from the scdPPC folder into the grid and `var__main_scdvalue`,
		/// then shows today's weekday column. If the file is missing, only the weekday and the
		/// third-column refresh run, using whatever the table already holds.
		/// </summary>
		private string __main_scd(string var__main_fn)
		{
			string var__main_scd = "";
			string var__main_line = "";
			string var__main_r = "";
			try {
				if ((System.IO.File.Exists(Path.Combine(b4pdir, "scdPPC\\" + var__main_fn))).ToString(cul).ToLower(cul) == "true") {
					// Opening a reader under "_main_c1" requires that no other stream is
					// registered under that key at this moment.
					htStreams.Add("_main_c1", new CStreamReader(Path.Combine(b4pdir, "scdPPC\\" + var__main_fn), System.Text.Encoding.UTF8));
					// Reads and skips the first line, which is the header written by `btnsave`
					// ("row,col"). Schedule rows start on line two.
					var__main_scd = ((var__main_line = ((StreamReader) this.htStreams["_main_c1"]).ReadLine()) == null ? "@eof@" : var__main_line);
					double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
					for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
						var__main_r = var__main_fV0.ToString(cul);
						// Once the file runs out, every further read returns null and becomes
						// "@eof@".
						var__main_line = ((var__main_line = ((StreamReader) htStreams["_main_c1"]).ReadLine()) == null ? "@eof@" : var__main_line);
						if (LCompareEqual(var__main_line, "@eof@")) {
							// Past the end of the file a row is filled with nine empty fields, so
							// missing rows clear both the grid and the table instead of keeping
							// old values.
							this.var__main_words = new string[] {"", "", "", "", "", "", "", "", ""};
						} else {
							this.var__main_words = var__main_line.Split(",".ToCharArray());
						}
						// Fields 1 and 2 (period number and time range) go both into the table and
						// straight into grid columns 1 and 2. For example "2,8:00-8:45,Math,…"
						// sets TxtScd21 to "2" and TxtScd22 to "8:00-8:45".
						for (double var__main_fV1 = 1; var__main_fV1 <= 2; var__main_fV1++) {
							this.var__main_scdvalue[(int)var__main_fV0, (int)var__main_fV1] = this.var__main_words[(int)var__main_fV1 - 1] == null ? "" : this.var__main_words[(int)var__main_fV1 - 1];
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_fV1.ToString(cul), "main").ToLower(cul)]).Text = this.var__main_scdvalue[(int)var__main_fV0, (int)var__main_fV1];
						}
						double var__main_fI2 = this.var__main_words.GetLength(0);
						// Fields 3 onward are stored only in the table, in the column with the
						// same number: field 3 is Monday and field 9 is Sunday. They reach the
						// grid through the weekday refresh below.
						for (double var__main_fV2 = 3; var__main_fV2 <= var__main_fI2; var__main_fV2++) {
							this.var__main_scdvalue[(int)var__main_fV0, (int)var__main_fV2] = this.var__main_words[(int)var__main_fV2 - 1] == null ? "" : this.var__main_words[(int)var__main_fV2 - 1];
						}
					}
					if (htStreams.Contains("_main_c1")) {
						((IStream) htStreams["_main_c1"]).Close();
						htStreams.Remove("_main_c1");
						System.GC.Collect();
					}}
				// Today becomes the displayed weekday. `DayOfWeek.ToString` yields the English day
				// name, which `__main_weekday` turns into 1..7.
				this.var__main_weekvalue = int.Parse(this.__main_weekday(new DateTime(System.DateTime.Now.Ticks).DayOfWeek.ToString(cul)), cul);
				double var__main_fI3 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				// Column 3 of each row shows table column weekday + 2. On a Wednesday (3) it shows
				// column 5, the third per-day field of each CSV line.
				for (double var__main_fV3 = 1; var__main_fV3 <= var__main_fI3; var__main_fV3++) {
					((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV3.ToString(cul) + "3", "main").ToLower(cul)]).Text = this.var__main_scdvalue[(int)var__main_fV3, this.var__main_weekvalue + 2] == null ? "" : this.var__main_scdvalue[(int)var__main_fV3, this.var__main_weekvalue + 2];
				}
				return "";
			} catch (Exception e) {
				// On failure the shared stream key is closed and freed first, so that later opens
				// under "_main_c1" do not hit a duplicate key.
				if (htStreams.Contains("_main_c1")) {
					((IStream) htStreams["_main_c1"]).Close();
					htStreams.Remove("_main_c1");
				}
				this.ShowError(e, "_main_scd");
				return "";
			}}
		/// <summary>
		/// Converts an English day name to "1" (Monday) through "7" (Sunday). Any other input
		/// returns an empty string.
		/// </summary>
		private string __main_weekday(string var__main_w)
		{
			try {
				switch (var__main_w) {
					case "Monday":
						return "1";
					case "Tuesday":
						return "2";
					case "Wednesday":
						return "3";
					case "Thursday":
						return "4";
					case "Friday":
						return "5";
					case "Saturday":
						return "6";
					case "Sunday":
						return "7";
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_weekday");
				return "";
			}}
		/// <summary>
		/// Toggles the clock timer. Stopping it also clears all highlighting, repainting the grid
		/// the same way the start of each tick does. Starting it leaves highlighting to the next
		/// tick.
		/// </summary>
		private string __main_btnnow_click()
		{
			string var__main_r = "";
			string var__main_c = "";
			try {
				// The timer state is compared through its lowercase text, so this branch runs
				// exactly when the timer is enabled.
				if ((this.__main_timerscd.Enabled).ToString(cul).ToLower(cul) == "true") {
					this.__main_timerscd.Enabled = bool.Parse("false".ToLower(cul));
					// -16777216 is the int value of opaque black (255 << 24), which the loop below
					// assigns. Every cell's text is reset to black unless cell 1,1 already is.
					if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd11", "main").ToLower(cul)]).ForeColor.ToArgb() != -16777216) {
						double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
						for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
							var__main_r = var__main_fV0.ToString(cul);
							double var__main_fI1 = this.var__main_col == "" ? 0 : double.Parse(this.var__main_col, cul);
							for (double var__main_fV1 = 1; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
								var__main_c = var__main_fV1.ToString(cul);
								((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).ForeColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 0 << 16 | (uint) 0 << 8 | (uint) 0)));
							}
						}
					}
					// Row 1 is the header row: its three cells get an orange background (255, 128,
					// 0).
					if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd11", "main").ToLower(cul)]).BackColor.ToArgb() != 255) {
						for (double var__main_fV2 = 1; var__main_fV2 <= 3; var__main_fV2++) {
							var__main_c = var__main_fV2.ToString(cul);
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd1" + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 128 << 8 | (uint) 0)));
						}
					}
					double var__main_fI3 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
					// Rows 2 onward are reset to white in their first three columns. -1 is the int
					// value of opaque white (all bits set), so cells that are already white are
					// skipped.
					for (double var__main_fV3 = 2; var__main_fV3 <= var__main_fI3; var__main_fV3++) {
						var__main_r = var__main_fV3.ToString(cul);
						for (double var__main_fV4 = 1; var__main_fV4 <= 3; var__main_fV4++) {
							var__main_c = var__main_fV4.ToString(cul);
							if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).BackColor.ToArgb() != -1) {
								((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 255 << 8 | (uint) 255)));
							}
						}
					}
				} else {
					// Starting the timer again; the next tick rewrites the clock text and
					// reapplies the highlights.
					this.__main_timerscd.Enabled = bool.Parse("true".ToLower(cul));
				}return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_btnnow_click");
				return "";
			}}
		/// <summary>
		/// Moves the weekday column back one day, but not before Monday. The edits in column 3 are
		/// written into the table first, so switching days never loses typed text.
		/// </summary>
		private string __main_btnback_click()
		{
			try {
				// At Monday (1) nothing happens, which keeps `weekvalue` + 2 at least 3 and inside
				// the table's day columns.
				if (LCompareEqual((this.var__main_weekvalue).ToString(cul), "1")) {
					return "";
				}
				double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
					// Saves the visible day: row i's column-3 text goes to table column
					// `weekvalue` + 2. For Tuesday (2) that is column 4.
					var__main_scdvalue[(int)var__main_fV0, var__main_weekvalue + 2] = ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV0.ToString(cul) + "3", "main").ToLower(cul)]).Text;
				}
				// Decrements through a string round-trip, so from 3 the value becomes 2. The loop
				// below then shows table column 4.
				this.var__main_weekvalue = int.Parse(((var__main_weekvalue) - (1)).ToString(cul), cul);
				double var__main_fI1 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV1 = 1; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
					((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV1.ToString(cul) + "3", "main").ToLower(cul)]).Text = this.var__main_scdvalue[(int)var__main_fV1, this.var__main_weekvalue + 2] == null ? "" : this.var__main_scdvalue[(int)var__main_fV1, this.var__main_weekvalue + 2];
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_btnback_click");
				return "";
			}}
		/// <summary>
		/// Moves the weekday column forward one day, but not past Sunday. As with the back button,
		/// column-3 edits are stored before switching.
		/// </summary>
		private string __main_btnnext_click()
		{
			try {
				// At Sunday (7) nothing happens, which keeps `weekvalue` + 2 at most 9, the last
				// column the table holds.
				if (LCompareEqual((this.var__main_weekvalue).ToString(cul), "7")) {
					return "";
				}
				double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
					var__main_scdvalue[(int)var__main_fV0, var__main_weekvalue + 2] = ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV0.ToString(cul) + "3", "main").ToLower(cul)]).Text;
				}
				this.var__main_weekvalue = int.Parse(((var__main_weekvalue) + (1)).ToString(cul), cul);
				double var__main_fI1 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV1 = 1; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
					((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV1.ToString(cul) + "3", "main").ToLower(cul)]).Text = this.var__main_scdvalue[(int)var__main_fV1, this.var__main_weekvalue + 2] == null ? "" : this.var__main_scdvalue[(int)var__main_fV1, this.var__main_weekvalue + 2];
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_btnnext_click");
				return "";
			}}
		/// <summary>
		/// Records the chosen file name and reloads the grid from it. The index argument is not
		/// used; only the selected value matters.
		/// </summary>
		private string __main_comfile_selectionchanged(string var__main_index, string var__main_value)
		{
			try {
				var__main_scdfile = var__main_value;
				this.__main_scd(var__main_scdfile);
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_comfile_selectionchanged");
				return "";
			}}
		/// <summary>
		/// Stores the visible day's edits into the table, then rewrites the selected CSV and
		/// SchedulePPC.ini. Each file is written only if it already exists, so Save never creates
		/// new files.
		/// </summary>
		private string __main_btnsave_click()
		{
			string var__main_scdext = "";
			string var__main_r = "";
			try {
				double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
					// Column 3 is copied back first. Without this step the current day's typing
					// would be missing from the file.
					var__main_scdvalue[(int)var__main_fV0, var__main_weekvalue + 2] = ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_fV0.ToString(cul) + "3", "main").ToLower(cul)]).Text;
				}
				// The writer is opened with append false, replacing the whole file. The first line
				// written is the "row,col" header, for example "12,9", which `__main_scd` skips on
				// reading.
				if ((System.IO.File.Exists(Path.Combine(b4pdir, "scdPPC\\" + var__main_scdfile))).ToString(cul).ToLower(cul) == "true") {
					htStreams.Add("_main_c1", new CStreamWriter(Path.Combine(b4pdir, "scdPPC\\" + var__main_scdfile), false, System.Text.Encoding.UTF8));
					((StreamWriter) this.htStreams["_main_c1"]).WriteLine(this.var__main_row + "," + this.var__main_col);
					double var__main_fI1 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
					for (double var__main_fV1 = 1; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
						var__main_r = var__main_fV1.ToString(cul);
						var__main_scdext = "";
						for (double var__main_fV2 = 1; var__main_fV2 <= 2; var__main_fV2++) {
							// Fields 1 and 2 come from the grid text boxes, so edits to period
							// numbers and times are saved too. Each field is followed by a comma.
							var__main_scdext = var__main_scdext + ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_fV2.ToString(cul), "main").ToLower(cul)]).Text + ",";
						}
						double var__main_fI3 = this.var__main_col == "" ? 0 : double.Parse(this.var__main_col, cul);
						// Fields 3 through `var__main_col` (9) come from the table, so all seven
						// days are written, not only the visible one. Null entries become empty
						// fields.
						for (double var__main_fV3 = 3; var__main_fV3 <= var__main_fI3; var__main_fV3++) {
							var__main_scdext = var__main_scdext + (this.var__main_scdvalue[(int)var__main_fV1, (int)var__main_fV3] == null ? "" : this.var__main_scdvalue[(int)var__main_fV1, (int)var__main_fV3]) + ",";
						}
						((StreamWriter) this.htStreams["_main_c1"]).WriteLine(this.Other.SubString((var__main_scdext), 0, (int)(((var__main_scdext.Length) - (1)))));
					}
					if (htStreams.Contains("_main_c1")) {
						((IStream) htStreams["_main_c1"]).Close();
						htStreams.Remove("_main_c1");
						System.GC.Collect();
					}}
				// Records the current file name as the single line of SchedulePPC.ini, so the next
				// start selects it in the combo.
				if ((System.IO.File.Exists(Path.Combine(b4pdir, "SchedulePPC.ini"))).ToString(cul).ToLower(cul) == "true") {
					htStreams.Add("_main_c1", new CStreamWriter(Path.Combine(b4pdir, "SchedulePPC.ini"), false, System.Text.Encoding.UTF8));
					((StreamWriter) this.htStreams["_main_c1"]).WriteLine(this.var__main_scdfile);
					if (htStreams.Contains("_main_c1")) {
						((IStream) htStreams["_main_c1"]).Close();
						htStreams.Remove("_main_c1");
						System.GC.Collect();
					}}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_btnsave_click");
				return "";
			}}
		/// <summary>
		/// Runs each second: writes the current time on BtnNow, resets cell colors, then finds the
		/// period containing the current time or the break following a period and colors those
		/// rows. Times are compared after formatting the clock with `timeFormat` ("HH:mm") and
		/// parsing both sides through `Other.DateTimeParse`.
		/// </summary>
		private string __main_timerscd_tick()
		{
			int var__main_nowrow = 0;
			int var__main_breakrow = 0;
			string var__main_start = "";
			string var__main_end = "";
			string var__main_next = "";
			string var__main_r = "";
			string var__main_c = "";
			try {
				((CEnhancedButton) this.htControls["__main_btnnow"]).Text = new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul);
				// Same reset as in `__main_btnnow_click`: cell text goes back to black unless cell
				// 1,1 is already black.
				if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd11", "main").ToLower(cul)]).ForeColor.ToArgb() != -16777216) {
					double var__main_fI0 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
					for (double var__main_fV0 = 1; var__main_fV0 <= var__main_fI0; var__main_fV0++) {
						var__main_r = var__main_fV0.ToString(cul);
						double var__main_fI1 = this.var__main_col == "" ? 0 : double.Parse(this.var__main_col, cul);
						for (double var__main_fV1 = 1; var__main_fV1 <= var__main_fI1; var__main_fV1++) {
							var__main_c = var__main_fV1.ToString(cul);
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).ForeColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 0 << 16 | (uint) 0 << 8 | (uint) 0)));
						}
					}
				}
				// The header row's three cells are repainted orange on every tick.
				if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd11", "main").ToLower(cul)]).BackColor.ToArgb() != 255) {
					for (double var__main_fV2 = 1; var__main_fV2 <= 3; var__main_fV2++) {
						var__main_c = var__main_fV2.ToString(cul);
						((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd1" + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 128 << 8 | (uint) 0)));
					}
				}
				double var__main_fI3 = this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul);
				// Rows 2..12 have their first three cells reset to white, so a highlight from the
				// previous tick is cleared before a new one is chosen.
				for (double var__main_fV3 = 2; var__main_fV3 <= var__main_fI3; var__main_fV3++) {
					var__main_r = var__main_fV3.ToString(cul);
					for (double var__main_fV4 = 1; var__main_fV4 <= 3; var__main_fV4++) {
						var__main_c = var__main_fV4.ToString(cul);
						if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).BackColor.ToArgb() != -1) {
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 255 << 8 | (uint) 255)));
						}
					}
				}
				// 1 means nothing found; both values stay 1 if the loop ends without a match, and
				// the painting below requires a value above 1.
				var__main_nowrow = 1;
				var__main_breakrow = 1;
				double var__main_fI5 = (this.var__main_row == "" ? 0 : double.Parse(this.var__main_row, cul)) - 1;
				// Checks rows 1..row−1 (1..11). Each step uses row r's own time range and the
				// start of row r+1 as the next period, so row 12 is only ever seen as a next
				// start.
				for (double var__main_fV5 = 1; var__main_fV5 <= var__main_fI5; var__main_fV5++) {
					var__main_r = var__main_fV5.ToString(cul);
					// The next row's column-2 text is split on '-'. Only a two-part result, such
					// as "8:55-9:40", updates `var__main_next`; otherwise the value from the
					// previous step is kept.
					var__main_words = ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + (var__main_fV5 + 1).ToString(cul) + "2", "main").ToLower(cul)]).Text.Split("-".ToCharArray());
					if (this.var__main_words.GetLength(0) == 2) {
						var__main_next = this.var__main_words[0] == null ? "" : this.var__main_words[0];
						// A four-character time such as "8:55" is padded to "08:55" so it has the
						// two-digit hour that "HH:mm" expects.
						if (var__main_next.Length == 4) {
							var__main_next = "0" + var__main_next;
						}
					}
					// Only on the first step: if the clock is still before row 2's start, the
					// search stops with nothing highlighted. At 07:30 with row 2 starting "8:00"
					// there is no highlight.
					if (LCompareEqual(var__main_r, "1") && !LCompareEqual(var__main_next, "")) {
						if (this.Other.DateTimeParse(new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul), this.timeFormat) < this.Other.DateTimeParse(var__main_next, this.timeFormat)) {
							break;
						}
					}
					// Row r's column 2 must split into exactly start and end; rows that do not
					// (for example a header without '-') skip both checks and the loop moves on.
					var__main_words = ((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_r + "2", "main").ToLower(cul)]).Text.Split("-".ToCharArray());
					if (this.var__main_words.GetLength(0) == 2) {
						var__main_start = this.var__main_words[0] == null ? "" : this.var__main_words[0];
						var__main_end = this.var__main_words[1] == null ? "" : this.var__main_words[1];
						if (var__main_start.Length == 4) {
							var__main_start = "0" + var__main_start;
						}
						if (var__main_end.Length == 4) {
							var__main_end = "0" + var__main_end;
						}
						// Start inclusive, end exclusive: with "8:00-8:45", 08:00 through 08:44
						// mark row r as the current period, and the loop stops.
						if (this.Other.DateTimeParse(new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul), this.timeFormat) >= this.Other.DateTimeParse(var__main_start, this.timeFormat)) {
							if (this.Other.DateTimeParse(new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul), this.timeFormat) < this.Other.DateTimeParse(var__main_end, this.timeFormat)) {
								var__main_nowrow = (int)var__main_fV5;
								break;
							}}
						// Between this row's end and the next row's start is a break. With rows
						// "8:00-8:45" and "8:55-9:40" at 08:50, row r is recorded as the break row
						// and the loop stops.
						if (this.Other.DateTimeParse(new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul), this.timeFormat) >= this.Other.DateTimeParse(var__main_end, this.timeFormat)) {
							if (this.Other.DateTimeParse(new DateTime(System.DateTime.Now.Ticks).ToString(this.timeFormat, cul), this.timeFormat) < this.Other.DateTimeParse(var__main_next, this.timeFormat)) {
								var__main_breakrow = (int)var__main_fV5;
								break;
							}}}
				}
				// Paints the first three columns of the matching rows. The current period is green
				// (0, 255, 64), and a break colors both the finished row and the following row
				// yellow (255, 255, 128).
				for (double var__main_fV6 = 1; var__main_fV6 <= 3; var__main_fV6++) {
					var__main_c = var__main_fV6.ToString(cul);
					// A current period is highlighted only when a row above 1 was found, which
					// excludes the header row.
					if (var__main_nowrow > 1) {
						((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 0 << 16 | (uint) 255 << 8 | (uint) 64)));
						// The extra column-3 coloring applies only while the grid shows today's
						// weekday: an empty cell becomes (166, 255, 188) and a filled cell becomes
						// (255, 128, 192).
						if (LCompareEqual((this.var__main_weekvalue).ToString(cul), __main_weekday(new DateTime(System.DateTime.Now.Ticks).DayOfWeek.ToString(cul)))) {
							// Checked on every pass of the column loop, so the column-3 color is
							// applied after the green fill and overrides it for that cell.
							if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + "3", "main").ToLower(cul)]).Text == "") {
								if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + "3", "main").ToLower(cul)]).BackColor.ToArgb() != 166) {
									((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + "3", "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 166 << 16 | (uint) 255 << 8 | (uint) 188)));
								}
							} else if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + "3", "main").ToLower(cul)]).BackColor.ToArgb() != 255) {
								((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_nowrow.ToString(cul) + "3", "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 128 << 8 | (uint) 192)));
							}}}
					// For a break after row b, both row b and row b + 1 are colored. A break found
					// at the last checked row, 11, therefore also colors row 12.
					if (var__main_breakrow > 1) {
						if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_breakrow.ToString(cul) + var__main_c, "main").ToLower(cul)]).BackColor.ToArgb() != 255) {
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + var__main_breakrow.ToString(cul) + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 255 << 8 | (uint) 128)));
						}
						// Uses b + 1 to mark the period that comes next.
						if (((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + (var__main_breakrow + 1).ToString(cul) + var__main_c, "main").ToLower(cul)]).BackColor.ToArgb() != 255) {
							((CEnhancedTextBox) this.htControls["_" + Dbasic.Other.FixRuntimeControlName("TxtScd" + (var__main_breakrow + 1).ToString(cul) + var__main_c, "main").ToLower(cul)]).BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 255 << 16 | (uint) 255 << 8 | (uint) 128)));
						}}
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_timerscd_tick");
				return "";
			}}
		/// <summary>
		/// Closes the main form when one exists; otherwise it releases resources directly through
		/// `CloseProgram`.
		/// </summary>
		private string __main_btnexit_click()
		{
			try {
				if (mainForm != null) {
					mainForm.Close();
				} else {
					this.CloseProgram();
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_btnexit_click");
				return "";
			}}
		/// <summary>
		/// Same shutdown path as the exit button, reached from the menu.
		/// </summary>
		private string __main_menuquit_click()
		{
			try {
				if (mainForm != null) {
					mainForm.Close();
				} else {
					this.CloseProgram();
				}
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_menuquit_click");
				return "";
			}}
		/// <summary>
		/// Shows a fixed information box with four lines of program text joined by carriage
		/// returns.
		/// </summary>
		private string __main_menuabout_click()
		{
			try {
				MessageBox.Show("SchedulePPC1.0" + "\r" + "2011.2-2011.3©" + "\r" + "示例小店®sample-store" + "\r" + "blog.example/author" + "\r" + "author@mail.example", "", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_menuabout_click");
				return "";
			}}
		/// <summary>
		/// Scrolls the grid panel between two positions and flips the menu arrow to show which way
		/// the next click will move it.
		/// </summary>
		private string __main_menuupdown_click()
		{
			try {
				if (RCompareEqual(this.__main_menuupdown.Text, "↑")) {
					// With "↑" showing, the panel moves up by half the usable height, so the lower
					// rows come into view. For 588 usable pixels its top becomes −294.
					this.__main_panelscd.Top = (int)((0 - (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52 * scaleY) / fixY / 2) * fixY);
					this.__main_menuupdown.Text = "↓";
				} else {
					this.__main_panelscd.Top = (int)(0 * fixY);
					this.__main_menuupdown.Text = "↑";
				}return "";
			} catch (Exception e) {
				this.ShowError(e, "_main_menuupdown_click");
				return "";
			}}
		/// <summary>
		/// Registers every sub delegate by name and creates the form, panel, file list, timer and
		/// menu tree with fixed design-time properties. The panel starts at 70×50 and is resized in
		/// `__main_app_start`.
		/// </summary>
		private void initialize()
		{
			// Each handler is registered under its lowercase name with a delegate matching its
			// parameter count. `selectionchanged` takes (index, value), so it needs `del2`.
			this.htSubs.Add("__main_menuupdown_click", new b4p.del0(this.__main_menuupdown_click));
			this.htSubs.Add("__main_menuabout_click", new b4p.del0(this.__main_menuabout_click));
			this.htSubs.Add("__main_menuquit_click", new b4p.del0(this.__main_menuquit_click));
			this.htSubs.Add("__main_btnexit_click", new b4p.del0(this.__main_btnexit_click));
			this.htSubs.Add("__main_timerscd_tick", new b4p.del0(this.__main_timerscd_tick));
			this.htSubs.Add("__main_btnsave_click", new b4p.del0(this.__main_btnsave_click));
			this.htSubs.Add("__main_comfile_selectionchanged", new b4p.del2(this.__main_comfile_selectionchanged));
			this.htSubs.Add("__main_btnnext_click", new b4p.del0(this.__main_btnnext_click));
			this.htSubs.Add("__main_btnback_click", new b4p.del0(this.__main_btnback_click));
			this.htSubs.Add("__main_btnnow_click", new b4p.del0(this.__main_btnnow_click));
			this.htSubs.Add("__main_weekday", new b4p.del1(this.__main_weekday));
			this.htSubs.Add("__main_scd", new b4p.del1(this.__main_scd));
			this.htSubs.Add("__main_app_start", new b4p.del0(this.__main_app_start));
			// The form is created and registered first, because later menus attach to it by name
			// through `AddToObject`.
			this.__main_frmscd = new Dbasic.EnhancedControls.CEnhancedForm(this);
			this.__main_frmscd.name = "__main_frmscd";
			this.__main_frmscd.Text = "SchedulePPC";
			this.__main_frmscd.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 220 << 16 | (uint) 220 << 8 | (uint) 220)));
			// Fills the form's drawing surface with its light gray (220, 220, 220) background at
			// the current form size.
			this.__main_frmscd.graphics.FillRectangle(new SolidBrush(__main_frmscd.BackColor), 0, 0, __main_frmscd.Width, __main_frmscd.Height);
			this.__main_frmscd.AddEvents();
			this.htControls.Add("__main_frmscd", this.__main_frmscd);
			// Everything the program builds at run time goes into this panel. The updown menu
			// moves the panel rather than the individual controls.
			this.__main_panelscd = new Dbasic.EnhancedControls.CEnhancedPanel(this);
			this.__main_panelscd.name = "__main_panelscd";
			this.__main_panelscd.Left = 0;
			this.__main_panelscd.Top = 0;
			// Placeholder size only; `__main_app_start` replaces it with the screen-based size.
			this.__main_panelscd.Width = 70;
			this.__main_panelscd.Height = 50;
			this.__main_panelscd.BackColor = System.Drawing.Color.FromArgb(unchecked((int) ((uint) 255 << 24 | (uint) 220 << 16 | (uint) 220 << 8 | (uint) 220)));
			this.__main_panelscd.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_panelscd.Visible = bool.Parse("true".ToLower(cul));
			this.__main_panelscd.AddEvents();
			this.__main_frmscd.Controls.Add(this.__main_panelscd);
			this.htControls.Add("__main_panelscd", this.__main_panelscd);
			// The list is registered like a control so that it can be addressed by name;
			// `__main_app_start` passes its name to the file search.
			this.__main_arraylist1 = new System.Collections.ArrayList();
			this.htControls.Add("__main_arraylist1", this.__main_arraylist1);
			// The timer ticks every 1000 ms once enabled. It is created disabled so no tick runs
			// before the grid exists.
			this.__main_timerscd = new Dbasic.EnhancedControls.CEnhancedTimer(this);
			this.__main_timerscd.name = "__main_timerscd";
			this.__main_timerscd.Enabled = bool.Parse("false".ToLower(cul));
			this.__main_timerscd.Interval = 1000;
			this.__main_timerscd.AddEvents();
			this.htControls.Add("__main_timerscd", this.__main_timerscd);
			// Top-level menu on the form. The new, quit, separator and about items attach to it by
			// name, so it must be registered before them.
			this.__main_menscd = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menscd.name = "__main_menscd";
			this.__main_menscd.Text = "课表";
			this.__main_menscd.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menscd.Checked = bool.Parse("false".ToLower(cul));
			// Menu parents are looked up by registry name, which is why each parent is added to
			// `htControls` before its children are created.
			this.__main_menscd.AddToObject("__main_frmscd");
			this.__main_menscd.AddEvents();
			this.htControls.Add("__main_menscd", this.__main_menscd);
			this.__main_menunew = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menunew.name = "__main_menunew";
			this.__main_menunew.Text = "新建";
			this.__main_menunew.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menunew.Checked = bool.Parse("false".ToLower(cul));
			// Attached under the top-level menu by name; no sub is registered for it in `htSubs`.
			this.__main_menunew.AddToObject("__main_menscd");
			this.__main_menunew.AddEvents();
			this.htControls.Add("__main_menunew", this.__main_menunew);
			this.__main_menuquit = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menuquit.name = "__main_menuquit";
			this.__main_menuquit.Text = "退出";
			this.__main_menuquit.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menuquit.Checked = bool.Parse("false".ToLower(cul));
			this.__main_menuquit.AddToObject("__main_menscd");
			this.__main_menuquit.AddEvents();
			this.htControls.Add("__main_menuquit", this.__main_menuquit);
			this.__main_menusplit = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menusplit.name = "__main_menusplit";
			this.__main_menusplit.Text = "-";
			this.__main_menusplit.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menusplit.Checked = bool.Parse("false".ToLower(cul));
			this.__main_menusplit.AddToObject("__main_menscd");
			this.__main_menusplit.AddEvents();
			this.htControls.Add("__main_menusplit", this.__main_menusplit);
			this.__main_menuabout = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menuabout.name = "__main_menuabout";
			this.__main_menuabout.Text = "关于";
			this.__main_menuabout.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menuabout.Checked = bool.Parse("false".ToLower(cul));
			this.__main_menuabout.AddToObject("__main_menscd");
			this.__main_menuabout.AddEvents();
			this.htControls.Add("__main_menuabout", this.__main_menuabout);
			// The second top-level menu, starting as "↑" to match the panel's initial top of 0.
			// `__main_menuupdown_click` relies on this text to decide which way to move.
			this.__main_menuupdown = new Dbasic.EnhancedControls.CEnhancedMenu(this);
			this.__main_menuupdown.name = "__main_menuupdown";
			this.__main_menuupdown.Text = "↑";
			this.__main_menuupdown.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_menuupdown.Checked = bool.Parse("false".ToLower(cul));
			this.__main_menuupdown.AddToObject("__main_frmscd");
			this.__main_menuupdown.AddEvents();
			this.htControls.Add("__main_menuupdown", this.__main_menuupdown);
		}
	}}
