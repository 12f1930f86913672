/*
 * Drives the kneeboard windows end to end: a reference page is made, opened, registered and
 * reloaded through the simulator, a missing configuration shows an error box, and the editor's
 * buttons change, save and restore a page.
 */
using System.IO;
using System.Windows.Forms;
using FenroTia.Kneepad;
using MSDN.Html.Editor;
using Xunit;

namespace FenroTia.Tests
{
    public class KneeboardTests
    {
        static DirectoryInfo AircraftFolder()
        {
            return SimSession.AircraftFolder("aircraft.cfg", "[fltsim.0]\r\ntitle=Boeing\r\ntexture=\r\n");
        }

        /// <summary>
        /// Finds the button by its control name and clicks it in code, so a missing or renamed
        /// control fails with a null or cast exception.
        /// </summary>
        static void Click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        [Fact]
        public void ANewReferencePageIsMadeEditedAndRegistered()
        {
            DirectoryInfo folder = AircraftFolder();
            using (SimSession session = new SimSession())
            {
                session.Connect();
                session.Send("aircraft " + Path.Combine(folder.FullName, "B737.air"));
                Assert.True(SimSession.WaitFor(() => session.Get<Button>("bKneepad").Enabled));
                SimSession.Pause(300);
                string opened = null;
                // The handlers are registered before the click that opens each window, because the
                // opening call shows the window as a dialog and does not return until it closes.
                // The editor handler is set inside the selector handler, before bContinue is
                // clicked.
                SimSession.WhenOpen<KneeboardFileSelector>(selector =>
                {
                    ((RadioButton)selector.Controls["rbReference"]).Checked = true;
                    SimSession.WhenOpen<KneeboardEditor>(editor =>
                    {
                        opened = ((HtmlEditorControl)editor.Controls["htmlEditorControl"]).InnerText;
                        editor.Close();
                    });
                    Click(selector, "bContinue");
                    // Under Mono a form stays open when it is closed while a dialog above it is.
                    selector.Close();
                });
                Click(session.Dialog, "bKneepad");
                Assert.Contains("B737 REFERENCE", opened);
                Assert.True(File.Exists(Path.Combine(folder.FullName, "B737_ref.htm")));
                // The single section gains kb_reference=B737_ref at its end.
                Assert.Equal(new[] { "[fltsim.0]", "title=Boeing", "texture=", "kb_reference=B737_ref" }, File.ReadAllLines(Path.Combine(folder.FullName, "aircraft.cfg")));
                // The stub writes "event: " and the simulator event name to its output, so this
                // shows the client transmitted a reload.
                Assert.Contains("event: RELOAD_USER_AIRCRAFT", session.Output);
            }
        }

        [Fact]
        public void AMissingConfigurationEndsInTheErrorBox()
        {
            // A null argument stands for the missing configuration. boxShown turns true only if a
            // form other than the selector opens.
            using (KneeboardFileSelector selector = new KneeboardFileSelector(null))
            {
                selector.Show();
                bool boxShown = false;
                SimSession.WhenOpen<Form>(box =>
                {
                    boxShown = box != selector;
                    box.Close();
                });
                Click(selector, "bContinue");
                Assert.True(boxShown);
            }
        }

        [Fact]
        public void EditorButtonsInsertSaveAndRestore()
        {
            string page = Path.Combine(AircraftFolder().FullName, "B737_check.htm");
            File.WriteAllText(page, "<html><body>first</body></html>");
            using (KneeboardEditor editor = new KneeboardEditor(page))
            {
                editor.Show();
                Click(editor, "bInsertScratchpad");
                Click(editor, "bSaveHtml");
                // The stub's LoadFromFile puts the caret before </body>, and the insert replaces
                // that empty selection, so the iframe lands right after "first".
                Assert.Equal("<html><body>first<iframe src=\"http://localhost:62082/lorbyscp/\"></iframe></body></html>", File.ReadAllText(page));
                Assert.Equal("<html><body>first</body></html>", File.ReadAllText(page + "_orig"));
                Click(editor, "bSaveHtml");
                // A second save does not overwrite _orig, which keeps the page as it was first
                // loaded.
                Assert.Equal("<html><body>first</body></html>", File.ReadAllText(page + "_orig"));
                Click(editor, "bRestoreOrig");
                Click(editor, "bSaveHtml");
                // Restore reloads the _orig text, so saving again writes the first page back.
                Assert.Equal("<html><body>first</body></html>", File.ReadAllText(page));
            }
        }
    }
}
