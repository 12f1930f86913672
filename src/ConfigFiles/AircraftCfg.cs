/*
 * Reads an aircraft configuration file into a list of lines and remembers the checklist and
 * reference kneeboard pages that its kb_checklists and kb_reference entries name, if those .htm
 * files exist beside it. The Create methods write a starter page named after the aircraft folder
 * and set mustWrite. WriteCfg rebuilds the file from the stored lines. It drops the old kneeboard
 * entries and adds fresh ones after the first texture line of each [fltsim section, keeping a
 * one-time _orig copy and a rolling _LSCPBAK backup.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace FenroTia.ConfigFiles
{
    public class AircraftCfg
    {
        string title;
        string aircraftName;
        FileInfo fileName;
        /// <summary>
        /// Every line, in file order and comments included; WriteCfg writes the file back from this
        /// list.
        /// </summary>
        List<string> body;
        public FileInfo ChecklistFile;
        public FileInfo ReferenceFile;
        public bool mustWrite;
        public AircraftCfg(FileInfo filename, string title)
        {
            this.fileName = filename;
            this.aircraftName = filename.Directory.Name;
            ReadCfg();
        }

        void ReadCfg()
        {
            body = new List<string>();
            // Encoding.Default with byte-order-mark detection reads the system ANSI code page
            // unless a BOM says otherwise; WriteCfg writes back in the default encoding.
            using (StreamReader sr = new StreamReader(fileName.FullName, Encoding.Default, true))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    body.Add(line);
                    if (line.Trim().StartsWith("//")|| line.Trim().StartsWith(";"))
                        continue; // this is a comment in the line, we can't deal with that
                    if (line.ToLower().Trim().StartsWith("kb_checklists"))
                    {
                        // Example: for kb_checklists=B737_check // note, the value is cut at the
                        // first slash to B737_check, and B737_check.htm is looked up in the
                        // configuration folder.
                        string[] pair = line.Split('=');
                        // remove trailing comment if any
                        int ix = pair[1].IndexOf("/");
                        if (ix > 0) pair[1] = pair[1].Substring(0, ix).Trim();
                        // remove trailing ';'
                        ix = pair[1].IndexOf(";");
                        if (ix > 0) pair[1] = pair[1].Substring(0, ix).Trim();

                        try
                        {
                            // A named page that is missing on disk leaves the field null, so the
                            // selector will create a new one; path errors are swallowed the same
                            // way.
                            string s = Path.Combine(this.fileName.DirectoryName,pair[1].Trim()+".htm");
                            if (File.Exists(s))
                                ChecklistFile = new FileInfo(s);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (line.ToLower().Trim().StartsWith("kb_reference"))
                    {
                        string[] pair = line.Split('=');
                        // remove trailing comment if any
                        int ix = pair[1].IndexOf("/");
                        if (ix > 0) pair[1] = pair[1].Substring(0, ix).Trim();
                        // remove trailing ';'
                        ix = pair[1].IndexOf(";");
                        if (ix > 0) pair[1] = pair[1].Substring(0, ix).Trim();

                        try
                        {
                            string s = Path.Combine(this.fileName.DirectoryName, pair[1].Trim() + ".htm");
                            if (File.Exists(s))
                                ReferenceFile = new FileInfo(s);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public void CreateNewChecklistFile()
        {
            // For a folder named B737 this gives B737_check.htm; an existing file of that name is
            // overwritten.
            string s = Path.Combine(this.fileName.DirectoryName, this.aircraftName + "_check.htm");
            ChecklistFile = new FileInfo(s);
            using (StreamWriter sw = new StreamWriter(s, false, Encoding.UTF8))
            {
                sw.WriteLine("<html>");
                sw.WriteLine("<BODY scroll=auto>");
                sw.WriteLine("<P style=\"MARGIN - BOTTOM: 0px; MARGIN - TOP: 0px\"><FONT style=\"FONT - SIZE: 9pt\" face=Arial><B>" + this.aircraftName + " PROCEDURES</B>");
                sw.WriteLine("</P>");
                sw.WriteLine("</BODY>");
                sw.WriteLine("</html>");
            }
            this.mustWrite = true;
        }

        public void CreateNewReferenceFile()
        {
            string s = Path.Combine(this.fileName.DirectoryName, this.aircraftName + "_ref.htm");
            ReferenceFile = new FileInfo(s);
            using (StreamWriter sw = new StreamWriter(s, false, Encoding.UTF8))
            {
                sw.WriteLine("<html>");
                sw.WriteLine("<BODY scroll=auto>");
                sw.WriteLine("<P style=\"MARGIN - BOTTOM: 0px; MARGIN - TOP: 0px\"><FONT style=\"FONT - SIZE: 9pt\" face=Arial><B>" + this.aircraftName + " REFERENCE</B>");
                sw.WriteLine("</P>");
                sw.WriteLine("</BODY>");
                sw.WriteLine("</html>");
            }
            this.mustWrite = true;
        }

        public void WriteCfg()
        {
            // If a backup from an earlier write exists it is deleted. Otherwise the untouched file
            // is also copied to _orig once. Either way the current file is then renamed to
            // _LSCPBAK and a new one is written in its place.
            string backupFilename = fileName.FullName + "_LSCPBAK";
            if(File.Exists(backupFilename))
            {
                File.Delete(backupFilename);
            }
            else
            {
                if (!File.Exists(fileName + "_orig"))
                    File.Copy(fileName.FullName, fileName.FullName + "_orig");
            }
            File.Move(fileName.FullName, backupFilename);
            using (StreamWriter sw = new StreamWriter(fileName.FullName, false, Encoding.Default))
            {

                // we don't want multiple KB_Checklist= lines...
                bool wroteTexture = true;
                // Old kb_ lines are always dropped, so entries appear only where a texture line
                // triggers them; a section without a texture line ends up with none.
                foreach (string line in body)
                {
                    // wroteTexture starts true, so texture lines before the first [fltsim header
                    // add nothing; each header rearms it for one insertion.
                    if (line.Trim().ToLower().StartsWith("[fltsim"))
                    {
                        wroteTexture = false;
                    }
                    if (line.Trim().ToLower().StartsWith("texture") && !wroteTexture)
                    {
                        wroteTexture = true;
                        sw.WriteLine(line);
                        // Dropping the last four characters strips .htm, so B737_check.htm becomes
                        // B737_check, and ReadCfg appends .htm again.
                        if (ChecklistFile!=null && ChecklistFile.Exists)
                            sw.WriteLine("kb_checklists=" + ChecklistFile.Name.Substring(0, ChecklistFile.Name.Length - 4));
                        if (ReferenceFile != null && ReferenceFile.Exists)
                            sw.WriteLine("kb_reference=" + ReferenceFile.Name.Substring(0, ReferenceFile.Name.Length - 4));
                    }
                    else if (!(line.Trim().ToLower().StartsWith("kb_checklists") ||
                               line.Trim().ToLower().StartsWith("kb_reference")))
                        sw.WriteLine(line);
                }
            }
        }
    }
}
