/*
 * Pairs a theme file's name and path with its loaded XML document.
 */
using System.Xml.Linq;

namespace VS2ThemeEditor.Model
{
    public class ThemeFile
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public XDocument Document { get; set; }
    }
}
