/*
 * Collects the image files of one folder and shows them in a 900x600 form. The folder is the first
 * command-line argument, or else the current directory. The same filtered list, in the same order,
 * is fed to four picture controls, and three decoration controls are placed below them. The form's
 * message loop then runs until the form is closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PriviZo.UILib.Example
{
    /// <summary>
    /// One form with the library's controls, fed with the image files of the folder named on the
    /// command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Only args[0] is read; any further arguments are ignored.
            string folder = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
            List<string> files = new List<string>();
            // GetFiles with no search pattern lists only this folder's own files, so subfolders
            // are not searched.
            foreach (string file in Directory.GetFiles(folder))
            {
                // Lower-casing lets ".JPG" or ".Png" match; a file with no extension yields "" and
                // is skipped.
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".png" || extension == ".jpg" || extension == ".jpeg" || extension == ".gif" || extension == ".bmp")
                {
                    files.Add(file);
                }
            }

            // Layout: a 500-px left column for the scanner and a 400-px right column split at y
            // 270, with a strip below y 540 for the caption, label and line.
            Form form = new Form { Text = "PriviZo.UILib", ClientSize = new Size(900, 600) };

            ImageScanner scanner = new ImageScanner { Bounds = new Rectangle(0, 0, 500, 540) };
            scanner.LoadFiles(files);

            ImageListView list = new ImageListView { Bounds = new Rectangle(500, 0, 400, 270) };
            foreach (string file in files)
            {
                list.NewImageListViewItem().ImagePath = file;
            }
            // The loader is created after every item has its ImagePath, the same order the loader
            // tests use; the instance is not stored.
            new ImageLoader(list);

            PictureViewer pictures = new PictureViewer { Bounds = new Rectangle(500, 270, 400, 270) };
            foreach (string file in files)
            {
                pictures.ImagesList.Add(file);
            }

            // The count shown is of the filtered picture files, not of everything in the folder.
            TextLine caption = new TextLine { Text = files.Count + " pictures", Bounds = new Rectangle(10, 545, 480, 20) };
            ColorLabel label = new ColorLabel { Text = folder, Color = Color.SteelBlue, Bounds = new Rectangle(10, 570, 480, 20) };
            StraightLine line = new StraightLine { LineStyle = LineStyle.Dash, LineWidth = 2, Bounds = new Rectangle(500, 560, 400, 20) };

            form.Controls.AddRange(new Control[] { scanner, list, pictures, caption, label, line });
            Application.Run(form);
        }
    }
}
