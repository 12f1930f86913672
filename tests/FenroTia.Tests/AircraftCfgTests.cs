/*
 * Checks how AircraftCfg rewrites kneeboard entries across every fltsim section while keeping
 * copies of the file, and how it reads entries past comments and missing pages. Each test works in
 * a fresh folder made by SimSession.AircraftFolder.
 */
using System.IO;
using FenroTia.ConfigFiles;
using Xunit;

namespace FenroTia.Tests
{
    public class AircraftCfgTests
    {
        /// <summary>
        /// Returns the path of a new folder whose aircraft.cfg holds the given text.
        /// </summary>
        static string Folder(string cfg)
        {
            return SimSession.AircraftFolder("aircraft.cfg", cfg).FullName;
        }

        [Fact]
        public void ANewChecklistIsRegisteredInEachSection()
        {
            string original = "[fltsim.0]\r\ntitle=One\r\ntexture=\r\nkb_checklists=old\r\n\r\n[fltsim.1]\r\ntitle=Two\r\ntexture=Blue\r\nkb_reference=old\r\n\r\n[General]\r\ntexture=none\r\n";
            string folder = Folder(original);
            FileInfo cfgFile = new FileInfo(Path.Combine(folder, "aircraft.cfg"));
            AircraftCfg cfg = new AircraftCfg(cfgFile, "One");
            cfg.CreateNewChecklistFile();
            cfg.WriteCfg();

            // Both fltsim sections end with kb_checklists=B737_check. In fltsim.0 the old
            // kb_checklists is rewritten, in fltsim.1 the kb_reference line is, and General is
            // left unchanged.
            Assert.Equal(new[] { "[fltsim.0]", "title=One", "texture=", "kb_checklists=B737_check", "", "[fltsim.1]", "title=Two", "texture=Blue", "kb_checklists=B737_check", "", "[General]", "texture=none" },
                File.ReadAllLines(cfgFile.FullName));
            // The first write keeps the untouched text in aircraft.cfg_orig and also leaves an
            // _LSCPBAK copy.
            Assert.Equal(original, File.ReadAllText(cfgFile.FullName + "_orig"));
            Assert.True(File.Exists(cfgFile.FullName + "_LSCPBAK"));
            Assert.Equal("B737_check.htm", new AircraftCfg(cfgFile, "One").ChecklistFile.Name);
        }

        [Fact]
        public void KneeboardEntriesAreReadPastCommentsAndMissingPages()
        {
            // A whole line after // is skipped, a trailing // comment is cut, and the trailing ;
            // is dropped from B737_ref.
            string folder = Folder("// kb_reference=commented\r\n[fltsim.0]\r\nkb_checklists=B737_check // the checklist\r\nkb_reference=B737_ref;\r\n");
            File.WriteAllText(Path.Combine(folder, "B737_check.htm"), "");
            File.WriteAllText(Path.Combine(folder, "commented.htm"), "");
            AircraftCfg cfg = new AircraftCfg(new FileInfo(Path.Combine(folder, "aircraft.cfg")), "");
            Assert.Equal("B737_check.htm", cfg.ChecklistFile.Name);
            // The entry is read, but with no B737_ref.htm on disk it gives no file. Once the page
            // exists (585), it is found.
            Assert.Null(cfg.ReferenceFile);

            File.WriteAllText(Path.Combine(folder, "B737_ref.htm"), "");
            Assert.Equal("B737_ref.htm", new AircraftCfg(new FileInfo(Path.Combine(folder, "aircraft.cfg")), "").ReferenceFile.Name);
        }
    }
}
