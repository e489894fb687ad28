/*
 * Each test writes the settings and timetable files with Files, then starts the program through
 * Run and plays its steps inside the program's own message loop, reading controls from htControls
 * by their "__main_" keys. Colours are compared as ARGB integers. Where a step would open a
 * message box, it posts the action with BeginInvoke so the step can return, and a later step finds
 * the box and answers it. The timing tests use AtNow to type lesson times relative to the current
 * minute and wait for the program's clock to tick.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dbasic;
using Xunit;
using static Driver;

public class JobTests {
	/// <summary>
	/// The highlight colours as ARGB integers, so they compare equal to BackColor.ToArgb() whether
	/// or not a Color is named.
	/// </summary>
	static readonly int Orange = Color.FromArgb(255, 128, 0).ToArgb(), Green = Color.FromArgb(0, 255, 64).ToArgb(), Pink = Color.FromArgb(255, 128, 192).ToArgb(), Yellow = Color.FromArgb(255, 255, 128).ToArgb(), White = Color.White.ToArgb();

	/// <summary>
	/// The colours of a grid row's three boxes, columns 1 to 3.
	/// </summary>
	static int[] Row(b4p p, int row)
	{
		return new[] { 1, 2, 3 }.Select(c => Box(p, row, c).BackColor.ToArgb()).ToArray();
	}

	[Fact]
	public void Start_OpensFullScreenWithMenuGridAndButtons()
	{
		// No settings file and no timetables, so the program starts with an empty list of files.
		Files(null);
		Run(p => {
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			Assert.Equal(screen, p.mainForm.Bounds);
			Assert.Equal(new[] { "课表", "↑" }, p.mainForm.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			Assert.Equal(new[] { "新建", "退出", "-", "关于" }, p.mainForm.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Select(m => m.Text));
			Control panel = (Control) p.htControls["__main_panelscd"];
			Assert.Equal(screen.Width, panel.Width);
			// 12 rows of 3 boxes.
			Assert.Equal(36, panel.Controls.OfType<TextBox>().Count());
			Assert.True(Box(p, 12, 1).Top > Box(p, 11, 1).Top && Box(p, 1, 3).Left > Box(p, 1, 2).Left);
			Control[] right = panel.Controls.Cast<Control>().Where(c => !(c is TextBox)).ToArray();
			// The first control that is not a text box is skipped; the empty text is the button
			// that later shows the time.
			Assert.Equal(new[] { "上一天", "下一天", "", "保存", "退出" }, right.Skip(1).Select(c => c.Text));
			Assert.All(right, c => Assert.True(c.Left >= Box(p, 1, 3).Right && c.Right <= screen.Width));
			return true;
		});
	}

	[Fact]
	public void Open_LoadsTheRememberedFileAndTheChosenOne_AlsoAfterAFileWithTooManyFields()
	{
		// The settings remember B.csv; C.csv has a row with ten fields where nine are expected,
		// which makes loading it fail.
		Files("B.csv", "A.csv", Week("8:00-8:45", "8:55-9:40"), "B.csv", Week("7:30-8:10"), "C.csv", "12,9\n1,8:00-8:45,a,b,c,d,e,f,g,h\n");
		int day = Today();
		string text = null;
		ComboBox list = null;
		bool loaded = false;
		Run(p => {
			list = (ComboBox) p.htControls["__main_comfile"];
			Assert.Equal(new[] { "A.csv", "B.csv", "C.csv" }, list.Items.Cast<string>());
			Assert.Equal("B.csv", list.SelectedItem);
			Assert.Equal("7:30-8:10", Box(p, 2, 2).Text);
			// The day may change between the test's start and this check, so either day is
			// accepted.
			Assert.Contains(Box(p, 1, 3).Text, new[] { Days[day], Days[Today()] });
			// The day heading picks the lesson prefix, e.g. 星期三 is index 2 and gives "We1".
			Assert.Equal(new[] { "Mo", "Tu", "We", "Th", "Fr", "Sa", "Su" }[Array.IndexOf(Days, Box(p, 1, 3).Text)] + "1", Box(p, 2, 3).Text);
			list.SelectedIndex = 0;
			Assert.Equal("8:55-9:40", Box(p, 3, 2).Text);
			Assert.Equal("2", Box(p, 3, 1).Text);
			list.SelectedIndex = 1;
			// B.csv has one period, so row 3 is cleared.
			Assert.Equal(new[] { "", "", "" }, new[] { 1, 2, 3 }.Select(c => Box(p, 3, c).Text));
			// Choosing C.csv opens an error box whose own loop would hold this step, so the choice
			// is posted and the next step answers the box.
			p.mainForm.BeginInvoke((Action) (() => list.SelectedIndex = 2));
			return true;
		}, p => {
			Form d = Dialog(out text);
			if (d != null) {
				Answer(d, "Yes");
			}
			return d != null;
		}, p => {
			if (Dialog(out _) != null) {
				return false;
			}
			// Once the box is gone, A.csv is chosen again to show that loading still works after
			// the failed file.
			p.mainForm.BeginInvoke((Action) (() => { list.SelectedIndex = 0; loaded = true; }));
			return true;
		}, p => {
			// Any further box fails the test with its text.
			Assert.True(Dialog(out string shown) == null, shown);
			if (loaded) {
				Assert.Equal(new[] { "节", "8:55-9:40" }, new[] { Box(p, 1, 1).Text, Box(p, 3, 2).Text });
			}
			return loaded;
		});
		Assert.StartsWith("An error occurred on sub _main_scd.", text);
	}

	[Fact]
	public void Step_GoesFromMondayToSundayAndKeepsWhatWasTyped()
	{
		Files("W.csv", "W.csv", Week("8:00-8:45"));
		Run(p => {
			// Seven steps back reach Monday from any day, so stepping back stops at Monday.
			Click(p, "btnback", 7);
			Assert.Equal("星期一", Box(p, 1, 3).Text);
			Box(p, 2, 3).Text = "typed";
			Click(p, "btnnext");
			Assert.Equal(new[] { "星期二", "Tu1" }, new[] { Box(p, 1, 3).Text, Box(p, 2, 3).Text });
			Click(p, "btnnext", 6);
			Assert.Equal(new[] { "星期日", "Su1" }, new[] { Box(p, 1, 3).Text, Box(p, 2, 3).Text });
			Click(p, "btnback", 6);
			// What was typed on Monday is still there after leaving the day and returning to it.
			Assert.Equal(new[] { "星期一", "typed" }, new[] { Box(p, 1, 3).Text, Box(p, 2, 3).Text });
			return true;
		});
	}

	[Fact]
	public void Save_WritesAllDaysAndTheName_AndCreatesNoFile()
	{
		string file = Path.Combine(Dir, "scdPPC", "W.csv"), ini = Path.Combine(Dir, "SchedulePPC.ini");
		// The remembered name matches no file, so W.csv is chosen by its index.
		Files("other.csv", "W.csv", Week("8:00-8:45", "8:55-9:40"));
		Run(p => {
			((ComboBox) p.htControls["__main_comfile"]).SelectedIndex = 0;
			Click(p, "btnback", 7);
			Box(p, 2, 3).Text = "M";
			Click(p, "btnnext");
			Box(p, 3, 3).Text = "T";
			Click(p, "btnsave");
			return true;
		});
		string[] lines = File.ReadAllLines(file);
		// The count line, the titles and 12 period rows; periods without data are written as empty
		// fields.
		Assert.Equal(13, lines.Length);
		Assert.Equal(new[] { "12,9", "节,时间," + string.Join(",", Days), "1,8:00-8:45,M,Tu1,We1,Th1,Fr1,Sa1,Su1", "2,8:55-9:40,Mo2,T,We2,Th2,Fr2,Sa2,Su2", ",,,,,,,," }, lines.Take(5));
		Assert.Equal("W.csv", File.ReadAllLines(ini)[0]);
		Run(p => {
			Click(p, "btnback", 7);
			Assert.Equal("M", Box(p, 2, 3).Text);
			File.Delete(file);
			File.Delete(ini);
			// With both files deleted, saving creates neither.
			Click(p, "btnsave");
			Assert.False(File.Exists(file) || File.Exists(ini));
			return true;
		});
	}

	[Fact]
	public void Now_HighlightsTheLessonOrTheBreak_AndNothingBeforeTheFirst()
	{
		Files("N.csv", "N.csv", Week("", "", ""));
		// Before the first lesson only the heading row is orange.
		Run(AtNow(m => new[] { Time(m + 1) + "-" + Time(m + 1), "", "" }, p => {
				Assert.False(string.IsNullOrEmpty(((Button) p.htControls["__main_btnnow"]).Text));
				Assert.Equal(new[] { Orange, Orange, Orange }, Row(p, 1));
				Assert.All(new[] { 2, 3, 4 }, r => Assert.Equal(new[] { White, White, White }, Row(p, r)));
			}), AtNow(m => new[] { Time(m) + "-" + Time(m + 1), "", "" }, p => {
				bool today = Box(p, 1, 3).Text == Days[Today()];
				Assert.Equal(new[] { Green, Green, today ? Pink : Green }, Row(p, 2));
				Assert.Equal(new[] { White, White, White }, Row(p, 3));
			}), p => {
				// Shows another day, so column 3 is no longer today.
				Click(p, Box(p, 1, 3).Text == "星期一" ? "btnnext" : "btnback");
				return true;
			}, AtNow(m => new[] { Time(m) + "-" + Time(m + 1), "", "" }, p => {
				Assert.Equal(new[] { Green, Green, Green }, Row(p, 2));
			}), AtNow(m => new[] { Time(Math.Max(m - 1, 0)) + "-" + Time(m), Time(m + 1) + "-" + Time(m + 1), "" }, p => {
				Assert.Equal(new[] { Yellow, Yellow, Yellow }, Row(p, 2));
				Assert.Equal(new[] { Yellow, Yellow, Yellow }, Row(p, 3));
				Assert.Equal(new[] { White, White, White }, Row(p, 4));
			}));
	}

	[Fact]
	public void Pause_StopsTheClockAndClearsTheHighlight_AndRestarts()
	{
		Files("N.csv", "N.csv", Week(""));
		Func<int, string[]> lesson = m => new[] { Time(m) + "-" + Time(m + 1) };
		System.Windows.Forms.Timer clock = null;
		Run(AtNow(lesson, p => Assert.Equal(Green, Box(p, 2, 1).BackColor.ToArgb())), p => {
				clock = (System.Windows.Forms.Timer) p.htControls["__main_timerscd"];
				// Pressing the time button stops the clock and clears the highlight; pressing it
				// again starts the clock.
				Click(p, "btnnow");
				Assert.False(clock.Enabled);
				Assert.Equal(new[] { White, White, White }, Row(p, 2));
				Click(p, "btnnow");
				Assert.True(clock.Enabled);
				return true;
			}, AtNow(lesson, p => Assert.Equal(Green, Box(p, 2, 1).BackColor.ToArgb())));
	}

	[Fact]
	public void UpDown_MovesTheGridByHalfTheScreenAndBack()
	{
		Files(null);
		Run(p => {
			Control panel = (Control) p.htControls["__main_panelscd"];
			Menu(p, "menuupdown").PerformClick();
			// The grid moves up by half of the screen height less 52, e.g. a height of 800 gives a
			// top of -374.
			Assert.Equal(new object[] { -(Screen.PrimaryScreen.Bounds.Height - 52) / 2, "↓" }, new object[] { panel.Top, Menu(p, "menuupdown").Text });
			Menu(p, "menuupdown").PerformClick();
			Assert.Equal(new object[] { 0, "↑" }, new object[] { panel.Top, Menu(p, "menuupdown").Text });
			return true;
		});
	}

	[Fact]
	public void About_ShowsTheAboutBox()
	{
		Files(null);
		string text = null;
		Run(p => {
			p.mainForm.BeginInvoke((Action) (() => Menu(p, "menuabout").PerformClick()));
			return true;
		}, p => {
			Form d = Dialog(out text);
			if (d != null) {
				Answer(d, "OK");
			}
			return d != null;
		});
		Assert.StartsWith("SchedulePPC1.0", text);
	}

	[Fact]
	public void Quit_ByButtonAndByMenu_EndsThroughCloseProgram()
	{
		Files(null);
		// Each way of quitting runs the program anew.
		foreach (Action<b4p> quit in new Action<b4p>[] { p => Click(p, "btnexit"), p => Menu(p, "menuquit").PerformClick() }) {
			Control button = null;
			b4p program = Run(p => {
				button = (Control) p.htControls["__main_btnexit"];
				quit(p);
				return true;
			});
			// Closed is false when the program ended by itself, without the driver closing the
			// main form.
			Assert.False(Closed);
			Assert.True(program.quitFlag && button.IsDisposed && program.mainForm.IsDisposed);
			// Ending the program empties the control table.
			Assert.Empty(program.htControls);
		}}

	[Fact]
	public void Error_InAHandlerAsks_YesGoesOnAndNoQuits()
	{
		Files("N.csv", "N.csv", Week(""));
		string text = null;
		System.Windows.Forms.Timer clock = null;
		b4p program = Run(p => {
			clock = (System.Windows.Forms.Timer) p.htControls["__main_timerscd"];
			// A time that cannot be parsed makes the clock's tick handler fail; while the error
			// box is open, the clock is stopped.
			Box(p, 2, 2).Text = "ab:cd-ef:gh";
			return true;
		}, p => {
			Form d = Dialog(out text);
			if (d != null) {
				Assert.Equal("Basic4ppc", d.Text);
				Assert.False(clock.Enabled);
				Answer(d, "Yes");
			}
			return d != null;
		}, p => Dialog(out _) == null && clock.Enabled, p => {
			Form d = Dialog(out text);
			if (d != null) {
				Answer(d, "No");
			}
			return d != null;
		});
		Assert.StartsWith("An error occurred on sub _main_timerscd_tick.", text);
		Assert.EndsWith("Continue?", text);
		Assert.False(Closed);
		Assert.True(program.quitFlag);
		Assert.Empty(program.htControls);
	}
}
