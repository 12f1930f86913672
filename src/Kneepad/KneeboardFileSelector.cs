/*
 * Lets the user pick one aircraft's checklist or reference kneeboard page and opens it modally in
 * KneeboardEditor. If the page does not exist yet, AircraftCfg creates it first. When the editor
 * closes, a raised mustWrite flag is cleared and reported once through OnMustWrite, and then the
 * selector closes itself.
 */
using System;
using FenroTia.ConfigFiles;
using System.Windows.Forms;

namespace FenroTia.Kneepad
{
    public partial class KneeboardFileSelector : Form
    {
        public delegate void WriteAircraftCfg(string _args);
        public event WriteAircraftCfg OnMustWrite;
        AircraftCfg aircraftCfg;
        public KneeboardFileSelector(AircraftCfg aircraftCfg)
        {
            InitializeComponent();
            this.aircraftCfg = aircraftCfg;
         }

        private void bContinue_Click(object sender, EventArgs e)
        {
            try
            {
                if (rbChecklist.Checked)
                {
                    // A null file means ReadCfg found no existing page; creating one also sets
                    // mustWrite so the configuration later gets the new entry.
                    if (aircraftCfg.ChecklistFile == null)
                    {
                        aircraftCfg.CreateNewChecklistFile();
                    }
                    KneeboardEditor ki = new KneeboardEditor(aircraftCfg.ChecklistFile.FullName);
                    ki.StartPosition = FormStartPosition.CenterParent;
                    ki.FormClosed += Editor_FormClosed;
                    ki.ShowDialog(this);
                }
                if (rbReference.Checked)
                {
                    if (aircraftCfg.ReferenceFile == null)
                    {
                        aircraftCfg.CreateNewReferenceFile();
                    }
                    KneeboardEditor ki = new KneeboardEditor(aircraftCfg.ReferenceFile.FullName);
                    ki.StartPosition = FormStartPosition.CenterParent;
                    ki.FormClosed += Editor_FormClosed;
                    ki.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Writing to the kneeboard file failed!\n" + ex.Message);
            }
        }

        private void Editor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The flag is cleared before the event is raised, so a later close does not report the
            // same new page again.
            if (aircraftCfg.mustWrite)
            {
                aircraftCfg.mustWrite = false;
                OnMustWrite?.Invoke("");
            }
            this.Close();
        }
    }
}
