/*
 * Collects log lines in memory, each prefixed with the current time, and appends them to one file
 * in the given folder whenever Flush is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

namespace GarmeVia
{
    public class FenrobexLog
    {
        private string _path;
        private DateTime _date;
        List<string> _logentrys;
        public FenrobexLog(string LogFolder)
        {
            _date = DateTime.Now;
            // The file name is built from the construction time, so every Flush of this instance
            // appends to the same file.
            _path = System.IO.Path.Combine(LogFolder,"Log"+_date.Year+_date.Month+_date.Day+_date.Hour+_date.Minute+_date.Second+".mojlog");
            _logentrys = new List<string>();
        }

        public void AddLogEntry(string log)
        {
            _logentrys.Add(DateTime.Now + " " + log);
        }

        public void Flush()
        {
            // AppendAllLines creates the file if it is missing. If the write throws, Clear is
            // skipped and the entries stay buffered.
            File.AppendAllLines(_path, _logentrys);
            _logentrys.Clear();
        }

    }
}
