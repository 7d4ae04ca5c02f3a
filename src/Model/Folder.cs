/*
 * Describes one folder in a tree, with its name, its path, the theme files it holds and its
 * subfolders, both lists starting empty.
 */
using System.Collections.ObjectModel;

namespace VS2ThemeEditor.Model
{
    public class Folder
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public ObservableCollection<ThemeFile> Files { get; set; }

        public ObservableCollection<Folder> SubFolders { get; set; }

        public Folder()
        {
            Files = new ObservableCollection<ThemeFile>();
            SubFolders = new ObservableCollection<Folder>();
        }
    }
}
