/*
 * Drives the main window through its buttons, tray icon and timer, then checks texts, visibility
 * and the key presses it sends. The private fields notifyIcon and antiIdleTimer and the handlers
 * AntiIdleTimer_Tick and NotifyIcon_Click are reached by reflection, so renaming them breaks these
 * tests. Key presses are watched by pointing the STUB_LOG environment variable at a fresh temp
 * file before protection starts, then comparing the file's lines with the expected keybd_event
 * records.
 */
using System.Reflection;
using Xunit;

namespace wp.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// Binding flags that reach private instance fields and handlers.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// One F15 press is a key-down record (flags 0) followed by a key-up record (flags 0x0002),
        /// so each press adds two lines.
        /// </summary>
        private static readonly string[] F15 =
        {
            "keybd_event vk=0x7E scan=0x00 flags=0x0000",
            "keybd_event vk=0x7E scan=0x00 flags=0x0002",
        };

        private static Form1 ShowForm()
        {
            var form = new Form1();
            // The form is shown so that Visible starts true, which the minimize, restore and exit
            // tests change and check.
            form.Show();
            return form;
        }

        private static void Click(Form1 form, string buttonName)
        {
            ((Button)form.Controls[buttonName]).PerformClick();
        }

        private static NotifyIcon TrayIcon(Form1 form)
        {
            // The null-forgiving operators turn a renamed field into an immediate exception rather
            // than a silent null.
            return (NotifyIcon)typeof(Form1).GetField("notifyIcon", Private)!.GetValue(form)!;
        }

        private static string LogKeyEvents()
        {
            // GetTempFileName creates an empty file, so zero lines means no key was pressed; the
            // variable is process-wide, so each test sets its own file before clicking.
            var log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("STUB_LOG", log);
            return log;
        }

        private static System.Windows.Forms.Timer AntiIdleTimer(Form1 form)
        {
            return (System.Windows.Forms.Timer)typeof(Form1).GetField("antiIdleTimer", Private)!.GetValue(form)!;
        }

        [Fact]
        public void StartOpensWindowWithTitleStatusAndButtons()
        {
            using var form = ShowForm();

            Assert.True(form.Visible);
            Assert.Equal("AntiLogOut od Northwind.example", form.Text);
            Assert.Equal("AntiLogOut od Northwind.example", form.Controls["titleLabel"].Text);
            Assert.False(string.IsNullOrEmpty(form.Controls["statusLabel"].Text));
            Assert.Equal("Spustit ochranu", form.Controls["startButton"].Text);
            Assert.Equal("Do lišty", form.Controls["minimizeButton"].Text);
            Assert.Equal("Info", form.Controls["infoButton"].Text);
            Assert.Equal("A", form.Controls["siteButton"].Text);
        }

        [Fact]
        public void StartProtectionPressesF15AtOnce()
        {
            using var form = ShowForm();
            var log = LogKeyEvents();

            // Protection must press F15 at once, before any timer tick, so the log holds exactly
            // one pair.
            Click(form, "startButton");

            Assert.Equal("Nyní jste chráněni před odhlášením", form.Controls["statusLabel"].Text);
            Assert.Equal("Zastavit ochranu", form.Controls["startButton"].Text);
            Assert.Equal(F15, File.ReadAllLines(log));
        }

        [Fact]
        public void StopProtectionStopsTimerAndKeyEvents()
        {
            using var form = ShowForm();
            var log = LogKeyEvents();
            Click(form, "startButton");

            // The second click turns protection off, and the log must still hold only the pair
            // from the start.
            Click(form, "startButton");

            Assert.False(AntiIdleTimer(form).Enabled);
            Assert.Equal("Ochrana není aktivní", form.Controls["statusLabel"].Text);
            Assert.Equal("Spustit ochranu", form.Controls["startButton"].Text);
            Assert.Equal(F15, File.ReadAllLines(log));
        }

        [Fact]
        public void TimerTickPressesF15OnlyWhileProtectionRuns()
        {
            using var form = ShowForm();
            var log = LogKeyEvents();
            var timer = AntiIdleTimer(form);
            Click(form, "startButton");

            // A 20 ms interval makes ticks come quickly, and DoEvents pumps messages so the
            // WinForms timer can fire. The loop waits for 4 lines (the start press plus one tick)
            // or gives up after 5 seconds.
            timer.Interval = 20;
            var deadline = DateTime.Now.AddSeconds(5);
            while (File.ReadAllLines(log).Length < 4 && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Take(4) ignores any further ticks that logged before this check.
            Assert.Equal(F15.Concat(F15), File.ReadAllLines(log).Take(4));

            Click(form, "startButton");
            var afterStop = File.ReadAllLines(log);
            // Calling the handler directly after stopping shows that the tick itself sends nothing
            // while protection is off, not only that the timer is disabled.
            typeof(Form1).GetMethod("AntiIdleTimer_Tick", Private)!.Invoke(form, new object[] { timer, EventArgs.Empty });
            Assert.Equal(afterStop, File.ReadAllLines(log));
        }

        [Fact]
        public void MinimizeHidesWindowAndShowsTrayIcon()
        {
            using var form = ShowForm();

            Click(form, "minimizeButton");

            Assert.False(form.Visible);
            Assert.True(TrayIcon(form).Visible);
            Assert.Equal("Aplikace běží v liště.", TrayIcon(form).BalloonTipText);
        }

        [Fact]
        public void TrayIconClickAndRestoreItemBringWindowBack()
        {
            using var form = ShowForm();
            var trayIcon = TrayIcon(form);

            Click(form, "minimizeButton");
            // A real tray click cannot be produced here, so the click handler is invoked directly.
            typeof(Form1).GetMethod("NotifyIcon_Click", Private)!.Invoke(form, new object[] { trayIcon, EventArgs.Empty });
            Assert.True(form.Visible);
            Assert.False(trayIcon.Visible);

            Click(form, "minimizeButton");
            // Single throws if the menu has no item with this text, or more than one.
            trayIcon.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Obnovit").PerformClick();
            Assert.True(form.Visible);
            Assert.False(trayIcon.Visible);
        }

        [Fact]
        public void InfoShowsMessageBoxCaptionedInfo()
        {
            using var form = ShowForm();
            string? caption = null;
            // MessageBox blocks PerformClick, so this timer ticks inside the box's modal loop,
            // records the caption and closes the box, which lets Click return.
            using var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form);
                // A null box means the message box is not open yet, so the next tick retries.
                if (box == null) return;
                timer.Stop();
                caption = box.Text;
                box.Close();
            };
            timer.Start();

            Click(form, "infoButton");

            Assert.Equal("Info", caption);
        }

        [Fact]
        public void ExitItemEndsProgram()
        {
            // There is no using here, since the Exit item is expected to close the form itself.
            var form = ShowForm();

            TrayIcon(form).ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Ukončit").PerformClick();

            Assert.Empty(Application.OpenForms);
        }
    }
}
