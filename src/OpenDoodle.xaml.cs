/*
 * Lists the app's saved .txt doodles from isolated storage and lets the user delete one or open
 * one. Opening parses the file line by line into a list of PointsList strokes, puts the background
 * color, chosen filename and stroke list on the shared App object, then navigates to
 * /MainPage.xaml. Both handlers use the text of Files.SelectedItem, as added by the constructor,
 * as the storage filename.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using System.Windows.Media;

namespace DoodlyDoo
{
    public partial class OpenDoodle : PhoneApplicationPage
    {
        /// <summary>
        /// Shared App instance through which the loaded filename, background color and strokes are
        /// passed on.
        /// </summary>
        public App app = (App)Application.Current;
        private string directoryname = "DoodlyDooWP7";
        public OpenDoodle()
        {
            InitializeComponent();
            using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Only root-level files matching *.txt are listed, and each name is lowercased
                // before it is shown.
                foreach (string fname in isoStore.GetFileNames("*.txt"))
                {
                    Files.Items.Add(fname.ToLower());
                }
            }

        }

        /// <summary>
        /// Parses "AARRGGBB" or "RRGGBB" hex, with an optional leading '#' and surrounding
        /// whitespace, into a Color; six digits get alpha 255. Example: "#FF102030" gives alpha
        /// 255, red 16, green 32, blue 48. Other lengths throw ArgumentException, and non-hex
        /// digits make Convert.ToByte throw FormatException.
        /// </summary>
        protected static Color GetColorFromHexString(string s)
        {

            s = s.Trim().TrimStart(new char[] { '#' });

            if (s.Length != 8 && s.Length != 6)
                throw new ArgumentException("Unknown string format!");


            // The offset moves two characters per component read, so it skips the alpha pair only
            // when eight digits are present.
            int stringBlockOffset = 0;
            bool has_alpha_component = s.Length == 8;

            byte alpha = 0xff;
            if (has_alpha_component)
            {
                alpha = Convert.ToByte(s.Substring(0, 2), 16);
                stringBlockOffset += 2;
            }

            byte red = Convert.ToByte(s.Substring(stringBlockOffset, 2), 16);
            stringBlockOffset += 2;

            byte green = Convert.ToByte(s.Substring(stringBlockOffset, 2), 16);
            stringBlockOffset += 2;

            byte blue = Convert.ToByte(s.Substring(stringBlockOffset, 2), 16);

            return Color.FromArgb(alpha, red, green, blue);
        }
        /// <summary>
        /// Delete handler: does nothing without a selection or if the user cancels; otherwise
        /// deletes the file if it still exists and drops the entry from the list.
        /// </summary>
        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            if (Files.SelectedItem != null)
            {
                String filename = (String)Files.SelectedItem;

                MessageBoxResult result = MessageBox.Show("Delete selected Item " + filename + "?", "Delete Doodle", MessageBoxButton.OKCancel);


                if (result == MessageBoxResult.OK)
                {
                    using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (isoStore.FileExists(filename))
                        {
                            isoStore.DeleteFile(filename);
                        }
                    }
                    MessageBox.Show("Doodle Deleted");
                    // The entry is removed even when the file was already gone, so the list stays
                    // in step with storage.
                    Files.Items.Remove(filename);
                }

            }
        }

        private void ApplicationBarIconButton_Click(object sender, RoutedEventArgs e)
        {


            if (Files.SelectedItem != null)
            {

                app.Filename = (String)Files.SelectedItem;
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                // FileMode.Open throws if the file no longer exists, and this call sits outside
                // the try below.
                IsolatedStorageFileStream stream = isoStore.OpenFile(app.Filename, FileMode.Open, FileAccess.Read);

                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    // Each PointsList is one stroke; ptlist gathers c, w and p lines until a
                    // LINE_BREAK line closes it.
                    List<PointsList> lstObjColl = new List<PointsList>();

                    PointsList ptlist = new PointsList();

                    try
                    {

                        // Each line is space-separated and its first token picks its kind: b
                        // background color, c stroke color, w brush width, p an x y point, or the
                        // literal LINE_BREAK.
                        while ((line = reader.ReadLine()) != null)
                        {
                            string LINE_BREAK = "LINE_BREAK";
                            string[] array = line.Split(' ');
                            string txt = array[0];

                            if (txt == "b")
                            {

                                string hexBgColor = array[1];
                                Color bgcolor = GetColorFromHexString(hexBgColor);
                                // Kept on the shared App as a boxed Color.
                                app.setBgColor = bgcolor;

                            }
                            if (txt == "c")
                            {
                                string hexColor = array[1];
                                Color sourcecolor = GetColorFromHexString(hexColor);
                                ptlist.currentColor = sourcecolor;
                            }
                            if (txt == "w")
                            {
                                int brushSize = Convert.ToInt32(array[1]);
                                ptlist.currentBrushSize = brushSize;


                            }
                            if (txt == "p")
                            {
                                string p1 = array[1], p2 = array[2];
                                double x = Convert.ToDouble(p1), y = Convert.ToDouble(p2);

                                Point p = new Point();
                                p.X = x;
                                p.Y = y;
                                ptlist.AddToList(p);
                            }

                            else if (line == LINE_BREAK)
                            {
                                // A stroke joins the collection only when its LINE_BREAK line is
                                // read, so points after the last LINE_BREAK are not added.
                                lstObjColl.Add(ptlist);

                                // A fresh list starts the next stroke; color and width are not
                                // carried over from the previous one.
                                ptlist = new PointsList();



                            }

                        }

                        // Reached only if every line parsed; an empty file yields an empty stroke
                        // list.
                        app.ListObjColl = lstObjColl;

                    }
                    catch (Exception)
                    {

                        // Shown for any exception while parsing, such as a missing token or a bad
                        // number; ListObjColl then keeps its previous value.
                        MessageBox.Show("file is empty");
                    }

                }

                // Navigation happens whether or not parsing succeeded.
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));

            }








        }
    }
}
