using System.Collections;
using System.IO;
using System.Web.UI;

namespace TextFromToFile
{
    /// <summary>
    /// Reads text files in a folder of the site.
    /// </summary>
    public class TextFromFile
    {
        private string folder;

        public TextFromFile(Page page, string folder)
        {
            this.folder = page.Server.MapPath("~/" + folder);
        }

        /// <summary>
        /// Gets the lines of the file, empty lines only when includeEmptyLines.
        /// </summary>
        public ArrayList GetTextFromFileAsArray(string fileName, bool includeEmptyLines)
        {
            ArrayList lines = new ArrayList();
            foreach (string line in File.ReadAllLines(Path.Combine(folder, fileName)))
            {
                if (includeEmptyLines || line.Trim().Length > 0)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }
    }

    /// <summary>
    /// Writes text files in a folder of the site.
    /// </summary>
    public class TextToFile
    {
        private string folder;

        public TextToFile(Page page, string folder)
        {
            this.folder = page.Server.MapPath("~/" + folder);
        }
    }
}
