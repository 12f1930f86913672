/*
 * Runs the main dialog against the console simulator stub. Through a SimSession, the tests send
 * command lines, wait for the texts shown and the pad's contents, and check the title, hot keys,
 * edit mode, scrolling, the served page, quitting with saved settings and reading the loaded
 * aircraft's configuration.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using FenroTia.ConfigFiles;
using Xunit;

namespace FenroTia.Tests
{
    public class MainDialogTests
    {
        [Fact]
        public void StartShowsTheMainWindow()
        {
            // Restores default settings, so the line count starts at its default of 20.
            Properties.Settings.Default.Reset();
            using (SimSession session = new SimSession())
            {
                Version version = Assembly.GetEntryAssembly().GetName().Version;
                // For version 1.2.3 the expected title ends "v1.02 b03": minor and build are
                // padded to two digits, the major is not.
                Assert.Equal("Melbetra-SI Scratchpad v" + version.Major + "." + version.Minor.ToString("00") + " b" + version.Build.ToString("00"), session.Dialog.Text);
                Assert.True(session.Get<TextBox>("tbText").Visible);
                Assert.Equal(20, session.Get<NumericUpDown>("nudLines").Value);
                Assert.False(session.Get<Button>("bKneepad").Enabled);
            }
        }

        [Fact]
        public void ConnectingShowsThePadAndMapsTheHotKeys()
        {
            using (SimSession session = new SimSession())
            {
                session.Connect();
                Assert.Equal(" ", session.Shown.Last());
                // Keys are sent in the written form the client maps them in, because the stub's
                // Press raises events only for an exact match of that text.
                session.Send("key shift+ctrl+l+c");
                Assert.True(session.WaitForShown("\0"));
                session.Send("key shift+ctrl+l+o");
                Assert.True(session.WaitForShown(" "));
            }
        }

        [Fact]
        public void SimulatorKeysTypeIntoThePadInEditModeOnly()
        {
            using (SimSession session = new SimSession())
            {
                session.Connect();
                // This key comes before edit mode, so it must not reach the pad: the expected text
                // has no leading a.
                session.Send("key a");
                session.EnterEditMode();
                session.Send("key shift+A", "key b", "key Num_5", "key VK_PERIOD");
                session.Enter();
                session.Send("key c");
                Assert.True(SimSession.WaitFor(() => session.Pad == "Ab5.\r\nc"), session.Pad);
                // The pad's \r\n line break is shown as \n.
                Assert.True(session.WaitForShown("Ab5.\nc"));
                // Trace: the two Backspaces remove "c" and then the line break, leaving "Ab5.".
                // The first shift+ctrl+l+e leaves edit mode, so d is dropped. The second one
                // returns to edit mode, so e is typed, giving "Ab5.e".
                session.Send("key Backspace", "key Backspace", "key shift+ctrl+l+e", "key d", "key shift+ctrl+l+e", "key e");
                Assert.True(SimSession.WaitFor(() => session.Pad == "Ab5.e"), session.Pad);
            }
        }

        [Fact]
        public void EnterTappedSlowlyDoesNotEnterEditMode()
        {
            using (SimSession session = new SimSession())
            {
                session.Connect();
                session.Enter();
                // If the Enters had entered edit mode, shift+ctrl+l+e would leave it and b would
                // be dropped. Only "b" in the pad shows the slow Enters did not.
                session.Send("key Enter", "key shift+ctrl+l+e", "key b");
                Assert.True(SimSession.WaitFor(() => session.Pad == "b"), session.Pad);
            }
        }

        [Fact]
        public void ThePadShowsItsLastLinesAndScrollsWithinThem()
        {
            using (SimSession session = new SimSession())
            {
                session.Connect();
                session.Get<NumericUpDown>("nudLines").Value = 2;
                session.EnterEditMode();
                session.Send("key a");
                session.Enter();
                session.Send("key b");
                session.Enter();
                session.Send("key c");
                Assert.True(session.WaitForShown("b\nc"));
                // With lines a, b and c and two shown, three scroll-ups stop at the top, "a\nb",
                // after one step.
                session.Send("key shift+ctrl+Num_8", "key shift+ctrl+Num_8", "key shift+ctrl+Num_8");
                Assert.True(session.WaitForShown("a\nb"));
                session.Send("key shift+ctrl+Num_2");
                Assert.True(session.WaitForShown("b\nc"));
                // Scrolling down past the end must stop at the bottom. Otherwise the single
                // scroll-up that follows would not reach "a\nb".
                session.Send("key shift+ctrl+Num_2", "key shift+ctrl+Num_2");
                SimSession.Pause(300);
                session.Send("key shift+ctrl+Num_8");
                Assert.True(session.WaitForShown("a\nb"));
            }
        }

        [Fact]
        public void TypingInTheMainWindowShowsAtTheNextFrame()
        {
            using (SimSession session = new SimSession())
            {
                session.Connect();
                TextBox pad = session.Get<TextBox>("tbText");
                // The user presses x: WM_KEYDOWN, then WM_CHAR.
                Message keyDown = Message.Create(pad.Handle, 0x0100, (IntPtr)Keys.X, IntPtr.Zero);
                pad.WindowTarget.OnMessage(ref keyDown);
                Message character = Message.Create(pad.Handle, 0x0102, (IntPtr)'x', IntPtr.Zero);
                pad.WindowTarget.OnMessage(ref character);
                Assert.True(session.WaitForShown("x"), session.Pad);
            }
        }

        [Fact]
        public void QuitClosesAndKeepsTheLineCount()
        {
            try
            {
                using (SimSession session = new SimSession())
                {
                    session.Connect();
                    session.Get<NumericUpDown>("nudLines").Value = 7;
                    // The stub queues the quit message and then disposes itself, so the client
                    // handles quit and closes its dialog.
                    session.Send("quit");
                    Assert.True(SimSession.WaitFor(() => session.Dialog.IsDisposed));
                }
                // Once the session is closed, nothing answers at the pad's address any more.
                Assert.Throws<WebException>(() => new WebClient().DownloadString("http://localhost:62082/lorbyscp/"));
                // Reloading reads the saved settings, so the new session seeing 7 shows the count
                // was stored when quitting.
                Properties.Settings.Default.Reload();
                using (SimSession session = new SimSession())
                    Assert.Equal(7, session.Get<NumericUpDown>("nudLines").Value);
            }
            finally
            {
                // Resets the settings even on failure, so later tests start from the default
                // count.
                Properties.Settings.Default.Reset();
            }
        }

        [Fact]
        public void ThePadIsServedAsAWebPage()
        {
            using (SimSession session = new SimSession())
            {
                session.Get<TextBox>("tbText").Text = "first\r\nsecond";
                string page = SimSession.GetPage();
                // Every pad line is followed by <br/>, the last one included. Before connecting,
                // the page has a Refresh button.
                Assert.Contains("first<br/>second<br/>", page);
                Assert.Contains("value=\"Refresh\"", page);
                session.Connect();
                session.EnterEditMode();
                session.Send("key x");
                Assert.True(SimSession.WaitFor(() => session.Pad.EndsWith("x")));
                page = SimSession.GetPage();
                // After typing in edit mode, the page refreshes itself at once and no longer shows
                // the Refresh button.
                Assert.Contains("<meta http-equiv=\"refresh\" content=\"0\"/>", page);
                Assert.DoesNotContain("Refresh", page);
            }
        }

        [Fact]
        public void TheLoadedAircraftsSimCfgIsRead()
        {
            // This kb_checklists line comes before any section header and is still expected to be
            // read, from sim.cfg rather than aircraft.cfg.
            DirectoryInfo folder = SimSession.AircraftFolder("sim.cfg", "kb_checklists=B737_check\r\n[fltsim.0]\r\ntitle=Boeing\r\ntexture=\r\n");
            File.WriteAllText(Path.Combine(folder.FullName, "B737_check.htm"), "<html></html>");
            using (SimSession session = new SimSession("title Boeing", "aircraft " + Path.Combine(folder.FullName, "B737.air")))
            {
                // The loaded configuration is only held in a private field, so reflection is used
                // to wait for it and read it.
                FieldInfo field = typeof(MainDialog).GetField("aircraftCfg", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.True(SimSession.WaitFor(() => field.GetValue(session.Dialog) != null));
                Assert.True(session.Get<Button>("bKneepad").Enabled);
                Assert.Equal("B737_check.htm", ((AircraftCfg)field.GetValue(session.Dialog)).ChecklistFile.Name);
            }
        }
    }
}
