/*
 * Test helper: runs MainDialog as Program builds it, with the simulator stand-in's standard input
 * fed line by line by the test and its standard output captured.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroTia.Tests
{
    class SimSession : IDisposable
    {
        class LineReader : TextReader
        {
            public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
            public override string ReadLine() { return Lines.Take(); }
        }

        readonly LineReader input = new LineReader();
        readonly StringWriter output = new StringWriter();
        readonly TextReader oldIn = Console.In;
        readonly TextWriter oldOut = Console.Out;
        public readonly MainDialog Dialog;

        public SimSession(params string[] firstLines)
        {
            foreach (string line in firstLines)
                input.Lines.Add(line);
            Console.SetIn(input);
            Console.SetOut(output);
            Application.EnableVisualStyles();
            Dialog = new MainDialog();
            Dialog.Show();
        }

        public string Output { get { return output.ToString(); } }

        /// <summary>Each string that the stand-in was given with Text, in order.</summary>
        public string[] Shown
        {
            get { return Output.Split(new[] { "text: " }, StringSplitOptions.None).Skip(1).Select(t => t.TrimEnd('\n')).ToArray(); }
        }

        public void Connect()
        {
            Assert.True(WaitFor(() => Shown.Length > 0), "the stand-in was never connected");
        }

        public void Send(params string[] lines)
        {
            foreach (string line in lines)
                input.Lines.Add(line);
        }

        /// <summary>
        /// Taps Enter twice and waits for the pad to be shown again and for the double-tap window
        /// (150 ms after a release) to pass.
        /// </summary>
        public void EnterEditMode()
        {
            int shown = Shown.Length;
            Send("key Enter", "key Enter");
            Assert.True(WaitFor(() => Shown.Length > shown));
            Pause(300);
        }

        /// <summary>Taps Enter once and lets the double-tap window pass.</summary>
        public void Enter()
        {
            Send("key Enter");
            Pause(300);
        }

        public static void Pause(int milliseconds)
        {
            WaitFor(() => false, milliseconds);
        }

        public bool WaitForShown(string text)
        {
            return WaitFor(() => Shown.LastOrDefault() == text);
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Dialog.Controls[name];
        }

        public string Pad { get { return Get<TextBox>("tbText").Text; } }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Runs the action on the last visible form of type T once it opens.</summary>
        public static void WhenOpen<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Makes an aircraft folder B737 in a new temporary folder, holding one configuration file.</summary>
        public static DirectoryInfo AircraftFolder(string cfgName, string cfg)
        {
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "B737"));
            File.WriteAllText(Path.Combine(folder.FullName, cfgName), cfg);
            return folder;
        }

        /// <summary>GETs the page that MainDialog serves, pumping the form's messages meanwhile.</summary>
        public static string GetPage()
        {
            var download = new WebClient().DownloadStringTaskAsync("http://localhost:62082/lorbyscp/");
            WaitFor(() => download.IsCompleted);
            return download.Result;
        }

        public void Dispose()
        {
            if (!Dialog.IsDisposed)
                Dialog.Close();
            Dialog.Dispose();
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
    }
}
