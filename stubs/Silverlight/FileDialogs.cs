// Stand-in for Silverlight's OpenFileDialog and SaveFileDialog: the user's choice is read from the
// console. "open (filter):" and "save (filter):" ask for a path; an empty line cancels, and so
// does a file to open that is missing.
using System;
using System.IO;

namespace System.Windows.Controls
{
    public class OpenFileDialog
    {
        public string Filter { get; set; }

        public FileInfo File { get; private set; }

        public bool? ShowDialog()
        {
            Console.WriteLine("open (" + Filter + "):");
            string path = Console.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return false;
            File = new FileInfo(path);
            return true;
        }
    }

    public class SaveFileDialog
    {
        private string _path;

        public string Filter { get; set; }

        public bool? ShowDialog()
        {
            Console.WriteLine("save (" + Filter + "):");
            _path = Console.ReadLine()?.Trim();
            return !string.IsNullOrEmpty(_path);
        }

        public Stream OpenFile()
        {
            return System.IO.File.Create(_path);
        }
    }
}
