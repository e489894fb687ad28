using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Main does and plays the steps inside its message loop, one each tick of
/// a Forms timer; a step that returns false is played again on the next tick. After the last step,
/// or a failure, or 90 s, the driver closes what is still open (Closed tells whether it had to).
/// </summary>
static class Driver {
	public static bool Closed;
	public static string Dir = Path.GetDirectoryName(new Uri(typeof(b4p).Assembly.CodeBase).LocalPath);
	public static readonly string[] Days = { "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };

	public static b4p Run(params Func<b4p, bool>[] steps)
	{
		b4p p = null;
		int i = 0;
		Exception failure = null;
		Stopwatch watch = Stopwatch.StartNew();
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
		Closed = false;
		timer.Tick += delegate {
			try {
				p = p ?? (b4p) Thread.GetData(Thread.GetNamedDataSlot("b4p"));
				if (failure == null && watch.Elapsed.TotalSeconds > 90) {
					throw new TimeoutException("step " + i + " did not finish");
				}
				if (failure == null && i < steps.Length) {
					if (steps[i](p)) {
						i++;
					}
					return;
				}
			} catch (Exception e) {
				failure = failure ?? e;
			}
			// Until the program has ended: a dialog, even one shown before the main form, is
			// closed, then, on a later tick outside the dialog's own loop, the main form.
			Form[] dialogs = Application.OpenForms.Cast<Form>().Where(f => f != p.mainForm).ToArray();
			foreach (Form f in dialogs) {
				f.Close();
			}
			if (dialogs.Length == 0 && !p.quitFlag && p.mainForm.Visible) {
				Closed = true;
				p.mainForm.Close();
			}
		};
		timer.Start();
		b4p program = new b4p(new string[0]);
		timer.Dispose();
		if (failure != null) {
			ExceptionDispatchInfo.Capture(failure).Throw();
		}
		Assert.True(i == steps.Length, "the program ended before step " + i);
		return program;
	}

	/// <summary>Writes the .ini file (none when ini is null) and the only timetables in scdPPC/.</summary>
	public static void Files(string ini, params string[] nameThenText)
	{
		string folder = Path.Combine(Dir, "scdPPC");
		Directory.CreateDirectory(folder);
		foreach (string f in Directory.GetFiles(folder)) {
			File.Delete(f);
		}
		File.Delete(Path.Combine(Dir, "SchedulePPC.ini"));
		if (ini != null) {
			File.WriteAllText(Path.Combine(Dir, "SchedulePPC.ini"), ini + "\n");
		}
		for (int k = 0; k < nameThenText.Length; k += 2) {
			File.WriteAllText(Path.Combine(folder, nameThenText[k]), nameThenText[k + 1]);
		}
	}

	/// <summary>A timetable whose lessons name their day and period, e.g. "Mo1".</summary>
	public static string Week(params string[] times)
	{
		string text = "12,9\n节,时间," + string.Join(",", Days) + "\n";
		for (int r = 0; r < times.Length; r++) {
			text += (r + 1) + "," + times[r] + "," + string.Join(",", new[] { "Mo", "Tu", "We", "Th", "Fr", "Sa", "Su" }.Select(d => d + (r + 1))) + "\n";
		}
		return text;
	}

	public static int Today()
	{
		return ((int) DateTime.Now.DayOfWeek + 6) % 7;
	}

	public static TextBox Box(b4p p, int row, int col)
	{
		return (TextBox) p.htControls["__main_txtscd" + row + col];
	}

	public static void Click(b4p p, string name, int times = 1)
	{
		for (int k = 0; k < times; k++) {
			((Button) p.htControls["__main_" + name]).PerformClick();
		}}

	public static MenuItem Menu(b4p p, string name)
	{
		return (MenuItem) p.htControls["__main_" + name];
	}

	/// <summary>The message box that is open, with its text (a field of Mono's own form), or null.</summary>
	public static Form Dialog(out string text)
	{
		Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
		text = d == null ? null : (string) d.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
		return d;
	}

	public static void Answer(Form dialog, string button)
	{
		dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
	}

	/// <summary>
	/// Types the times that times gives for the minute of the day into column 2 from row 2 down,
	/// waits for a tick of the program's own clock in that minute (typing again when the minute
	/// has passed, and waiting out 23:59, after which no time of the day is later), then checks.
	/// </summary>
	public static Func<b4p, bool> AtNow(Func<int, string[]> times, Action<b4p> check)
	{
		string typed = null;
		return p => {
			Button now = (Button) p.htControls["__main_btnnow"];
			if (typed == null || now.Text != "" && now.Text != typed) {
				int m = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
				if (m == 1439) {
					return false;
				}
				string[] t = times(m);
				for (int r = 0; r < t.Length; r++) {
					Box(p, r + 2, 2).Text = t[r];
				}
				now.Text = "";
				typed = (m / 60).ToString("00") + ":" + (m % 60).ToString("00");
				return false;
			}
			if (now.Text == "") {
				return false;
			}
			check(p);
			return true;
		};
	}

	/// <summary>A time as the files write it, "H:mm".</summary>
	public static string Time(int minute)
	{
		return (minute / 60) + ":" + (minute % 60).ToString("00");
	}
}
