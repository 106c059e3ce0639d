/*
 * A drawing page that records each finger or mouse drag as a list of points with its color and
 * brush size, and draws line segments on ContentPanelCanvas as the drag moves. PlayDoodle replays
 * the recorded strokes on a worker thread, which sleeps 30 ms per segment and sends each drawing
 * step back to the UI thread through the Dispatcher. The pause button blocks that worker on an
 * AutoResetEvent. Saving hands the stroke list to the App object through app.Content and writes it
 * as text lines to isolated storage. The stroke list, app.setBgColor and app.Filename are shared
 * across the handlers, and app.ListObjColl lets another page pass in strokes to replay on load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Ink;
using Microsoft.Phone.Controls;
using System.Threading;
using System.IO.IsolatedStorage;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Resources;

namespace DoodlyDoo
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The App object carries state between pages: ListObjColl, setBgColor, Content and
        /// Filename are read and written here.
        /// </summary>
        public App app = (App)Application.Current; 

        /// <summary>
        /// Stroke thickness for new segments. It starts at 10 and is also used as the slider
        /// minimum, so the slider can only raise it.
        /// </summary>
        private int iBrushSize = 10;
        /// <summary>
        /// MouseMove draws from oldPoint to currentPoint and then moves oldPoint forward, so the
        /// segments chain into one path.
        /// </summary>
        private Point currentPoint;
        private Point oldPoint;
        public Stroke drawStroke;
        private Color pencilNewColor;
        private Color backGroundFill;
        private readonly Color DefaultPencilColor = Colors.Black;
        private readonly Color DefaultBgColor = Colors.White;
        private static int noOfTimes;
        /// <summary>
        /// canvasEnabled gates drawing in MouseMove. pencilColor and backGrndColor choose which
        /// pending color picker_ColorChanged fills.
        /// </summary>
        private bool grdLayoutEnabled = true, canvasEnabled = true, pickerEnabled = true, pencilColor, backGrndColor;
        /// <summary>
        /// Read by the replay thread before each segment; the pause button toggles it.
        /// </summary>
        bool doodleIsPaused;
        private string directoryName = "DoodlyDooWP7", strFile = "";
        /// <summary>
        /// Starts unsignaled. The replay thread waits on it while paused, and one Set releases a
        /// single wait before the event resets itself.
        /// </summary>
        AutoResetEvent eventStopThread;
        /// <summary>
        /// Pending picker choices. They reach the drawing only when the matching OK button is
        /// pressed, so Cancel leaves the active colors as they were.
        /// </summary>
        Color pickPencilColor, pickBgColor;

        /// <summary>
        /// One PointsList per stroke, in drawing order. Replay and save both walk it in that order.
        /// </summary>
        public  List<PointsList> objectPointListCollection;

        /// <summary>
        /// The stroke being drawn. It is added to the collection when the stroke starts, so points
        /// appended later are already part of the collection.
        /// </summary>
        private PointsList objectPointList;
        Thread doodlyDooThread = null;
        
        public MainPage()
        {
            InitializeComponent();

            // Ties the slider's lowest value to the starting brush size of 10.
            sldrBrush.Minimum = Convert.ToDouble(iBrushSize);

            eventStopThread = new AutoResetEvent(false);

            this.backGroundFill = new Color();
                    

            // Loaded fires after the constructor has run, so a list passed in through
            // app.ListObjColl replaces the empty collection created below.
            this.Loaded += (sender, e) =>
            {
                if (app.ListObjColl != null)
                {
                    if (app.setBgColor != null)
                    {
                        // The null check comes before the cast so that an unset background keeps
                        // the canvas brush from the XAML.
                        this.backGroundFill = (Color)app.setBgColor;
                        this.ContentPanelCanvas.Background = new SolidColorBrush(this.backGroundFill);
                    }

                    this.ContentPanelCanvas.Children.Clear();
                    // The page now shares the App's list object, so strokes drawn after the replay
                    // are appended to that same list.
                    this.objectPointListCollection = (List<PointsList>)app.ListObjColl;

                    this.PlayDoodle();
                }
                else
                {
                    // Seeding app.setBgColor here gives SaveDoodleDoo a value to cast when no
                    // doodle was passed in.
                    this.backGroundFill = DefaultBgColor;
                    app.setBgColor = this.backGroundFill;
                }
            };

            gridSlider.Visibility = Visibility.Collapsed;
            
            pencilNewColor = DefaultPencilColor;
            
            objectPointListCollection = new List<PointsList>();

            this.ContentPanelCanvas.MouseMove +=new System.Windows.Input.MouseEventHandler(ContentPanelCanvas_MouseMove);
            this.ContentPanelCanvas.MouseLeftButtonDown +=new System.Windows.Input.MouseButtonEventHandler(ContentPanelCanvas_MouseLeftButtonDown);
        }

        /// <summary>
        /// The override leaves e.Cancel false, so the back key is not cancelled here.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Method CreateDirectory :Check if directory doesn't exists then create the directory
        /// </summary>
        /// <param name="directoryName"></param>
        public void CreateDirectory(string directoryName)
        {
            try
            {
                // Empty names and directories that already exist are skipped. Any exception is
                // caught and ignored, so the caller gets no sign of a failure.
                IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
                if (!string.IsNullOrEmpty(directoryName) && !isolatedStorage.DirectoryExists(directoryName))
                {
                    isolatedStorage.CreateDirectory(directoryName);
                }
            }
            catch (Exception)
            {
            }
        }
        

        /// <summary>
        /// A new stroke starts even while canvasEnabled is false. A tap with no movement leaves a
        /// one-point stroke that replay skips (its inner loop runs zero times). Color and size are
        /// set only in MouseMove, so that stroke keeps whatever values PointsList starts with.
        /// </summary>
        void ContentPanelCanvas_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            grdSaveNew.Visibility = Visibility.Collapsed;
            gridSlider.Visibility = Visibility.Collapsed;

            this.objectPointList = new PointsList();

            this.currentPoint = e.GetPosition(ContentPanelCanvas);
            this.oldPoint = currentPoint;
            this.objectPointList.AddToList(oldPoint);
            // Adding the stroke now, not on release, means it is stored even if no move event
            // follows.
            this.objectPointListCollection.Add(this.objectPointList);
        }

        /// <summary>
        /// Example: if oldPoint is (10,10) and the pointer reaches (14,13), a segment from (14,13)
        /// to (10,10) is drawn at the current brush size, and (14,13) becomes both oldPoint and a
        /// new stored point.
        /// </summary>
        void ContentPanelCanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.canvasEnabled)
            {
                this.currentPoint = e.GetPosition(ContentPanelCanvas);

                Line l = new Line { X1 = currentPoint.X, Y1 = currentPoint.Y, X2 = oldPoint.X, Y2 = oldPoint.Y };

                l.Stroke = new SolidColorBrush(pencilNewColor);
                l.StrokeThickness = iBrushSize;
                
                ContentPanelCanvas.Children.Add(l);
                oldPoint = currentPoint;
                this.objectPointList.AddToList(oldPoint);
                // Color and size are written on every move, so the stroke keeps the values in
                // effect at its last move.
                this.objectPointList.currentColor = this.pencilNewColor;
                this.objectPointList.currentBrushSize = this.iBrushSize;

                noOfTimes++;
                if (noOfTimes > 10)
                {
                    noOfTimes = 0;
                }

                // Round caps at both ends let consecutive short segments join without visible gaps
                // at the corners. Setting them after the line is on the canvas still takes effect.
                l.StrokeStartLineCap = PenLineCap.Round;
                l.StrokeEndLineCap = PenLineCap.Round;
            }
        }

        private void btnplay_Click(object sender, RoutedEventArgs e)
        {
            PlayDoodle();
        }

        /// <summary>
        /// The first press only sets the flag, and the worker blocks before its next segment. The
        /// second press signals the event and clears the flag. With an auto-reset event, a Set made
        /// when no thread is waiting stays signaled until the next WaitOne uses it.
        /// </summary>
        private void btnPause_Click(object sender, RoutedEventArgs e)
        {

            if (doodleIsPaused == false)
            {
                doodleIsPaused = true;
            }
            else
            {
                eventStopThread.Set();
                doodleIsPaused = false;
            }
        }

        /// <summary>
        /// Hit testing is turned off so the user cannot draw while the replay runs, and it is
        /// turned back on by the worker's last Dispatcher call. Clearing Children removes the lines
        /// but keeps the canvas background.
        /// </summary>
        public void PlayDoodle()
        {
            this.ContentPanelCanvas.IsHitTestVisible = false;
            this.ContentPanelCanvas.Children.Clear();
            picker.Visibility = Visibility.Collapsed;
            grdMenu.Visibility = Visibility.Collapsed;
            grdSaveNew.Visibility = Visibility.Collapsed;
            grdSave.Visibility = Visibility.Collapsed;
            btnPause.Visibility = Visibility.Visible;

            try
            {
                // Copying the outer list fixes which strokes get replayed, even if the collection
                // is cleared or grows during playback. The PointsList objects inside are still
                // shared.
                List<PointsList> playList = new List<PointsList>(this.objectPointListCollection);
                ThreadStart replay = delegate { this.DoodlyDoo(playList); };
                doodlyDooThread = new Thread(replay);
                doodlyDooThread.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "Problem with List!");

            }

        }

        /// <summary>
        /// Runs on the worker thread. Each stroke of n points gives n-1 segments, so a 4-point
        /// stroke draws 3 lines and takes at least 90 ms. UI elements can only be touched on the UI
        /// thread, so each line is built inside Dispatcher.BeginInvoke.
        /// </summary>
        public void DoodlyDoo(List<PointsList> playList)
        {
            for (int i = 0; i < playList.Count; i++)
            {

                for (int j = 0; j < playList[i].pointsListCollection.Count - 1; j++)
                {

                    // These locals are declared inside the loop, so each queued delegate captures
                    // its own copies and not the loop's changing values.
                    Point loopStartPoint = playList[i].pointsListCollection[j];
                    Point loopEndPoint = playList[i].pointsListCollection[j + 1];
                    Color changeColor = playList[i].currentColor;
                    int brushsize = playList[i].currentBrushSize;
                    Color changeBgColor = playList[i].currentBgColor;

                    if (doodleIsPaused)
                    {
                        // The pause check happens before each segment, so a pause takes effect
                        // between lines, never in the middle of drawing one.
                        eventStopThread.WaitOne();
                    }

                    Thread.Sleep(30);

                    this.Dispatcher.BeginInvoke(delegate()
                    {

                        this.btnplay.IsEnabled = false;
                        this.btnMenu.IsEnabled = false;
                        this.btnShowMenu.IsEnabled = false;
                        this.btnShowMenu.IsEnabled = false;
                        this.btnTechSupport.IsEnabled = false;

                        Line l = new Line { X1 = loopStartPoint.X, Y1 = loopStartPoint.Y, X2 = loopEndPoint.X, Y2 = loopEndPoint.Y };

                        l.Stroke = new SolidColorBrush(changeColor);
                        l.StrokeThickness = brushsize;
                        l.StrokeStartLineCap = PenLineCap.Round;
                        l.StrokeEndLineCap = PenLineCap.Round;
                        this.ContentPanelCanvas.Children.Add(l);

                        this.btnplay.IsEnabled = true;
                        this.btnMenu.IsEnabled = true;
                        this.btnShowMenu.IsEnabled = true;
                        this.btnShowMenu.IsEnabled = true;
                        this.btnTechSupport.IsEnabled = true;

                    });
                }
            }

            // This is queued after every segment callback, so it runs only once the last line has
            // been drawn. It restores drawing and hides the pause button.
            this.Dispatcher.BeginInvoke(delegate()
            {
                this.ContentPanelCanvas.IsHitTestVisible = true;
                this.btnPause.Visibility = Visibility.Collapsed;

            });
        }

        private void time_Tick(Object sender, EventArgs e)
        {

            MessageBox.Show("500 ms");

        }
        /// <summary>
        /// pencilColor is tested first, so if both flags are true the choice goes to the pencil.
        /// </summary>
        private void picker_ColorChanged(object sender, Color color)
        {
            try
            {
                if (pencilColor)
                {
                    picker.Visibility = Visibility.Visible;
                    this.pickPencilColor = color;

                }

                else if (backGrndColor)
                {
                    picker.Visibility = Visibility.Visible;
                    this.pickBgColor = color;

                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Switches to background-color mode. Drawing is disabled and the canvas is hidden while
        /// the picker, BGColorOk and ColorCancel are shown.
        /// </summary>
        private void btnBGColor_Click(object sender, RoutedEventArgs e)
        {
            canvasEnabled = false;
            pencilColor = false;
            backGrndColor = true;
            border.Visibility = Visibility.Collapsed;
            ContentPanelCanvas.Visibility = Visibility.Collapsed;
            grdMenuItems.Visibility = Visibility.Collapsed;
            grdMenu.Visibility = Visibility.Collapsed;
            BGColorOk.Visibility = Visibility.Visible;
          
            ColorCancel.Visibility = Visibility.Visible;
            picker.Visibility = Visibility.Visible;
            btnMenu.Visibility = Visibility.Collapsed;
            btnplay.Visibility = Visibility.Collapsed;
            grdSaveNew.Visibility = Visibility.Collapsed;
            btnShowMenu.Visibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// A non-empty doodle is cleared only after OK in the prompt, but the pencil color is reset
        /// to the default whichever button is pressed. An empty doodle is cleared without a prompt.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {     
            if (objectPointListCollection.Count != 0)
            {
                if (MessageBox.Show("Are you sure you want to clear the Doodle?", "Clear!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    objectPointListCollection.Clear();
                    ClearDoodle();
                    grdMenuItems.Visibility = Visibility.Collapsed;
                    grdMenu.Visibility = Visibility.Collapsed;
                    grdSaveNew.Visibility = Visibility.Collapsed;
                }

                pencilNewColor = DefaultPencilColor;
                
                grdMenu.Visibility = Visibility.Collapsed;
                grdSaveNew.Visibility = Visibility.Collapsed;
                
            }
            else
            {
                objectPointListCollection.Clear();
                ClearDoodle();
                
                pencilNewColor = DefaultPencilColor;
                grdMenu.Visibility = Visibility.Collapsed;
                grdSaveNew.Visibility = Visibility.Collapsed;
                
            }        
        }

        /// <summary>
        /// Clear the Doodle from canvas and we also set the Default Background Colors
        /// </summary>
        private void ClearDoodle()
        {
            // After this, the background is white and app.setBgColor is the default, so the next
            // save writes the default background.
            while (ContentPanelCanvas.Children.Count > 0)
            {
                ContentPanelCanvas.Children.RemoveAt(0);
            }
            ContentPanelCanvas.Children.Clear();
            
            
            ContentPanelCanvas.Background = new SolidColorBrush(Colors.White);

            pencilNewColor = DefaultPencilColor;
            app.setBgColor = DefaultBgColor;
            
        }
        

        /// <summary>
        /// Switches to pencil-color mode. backGrndColor is not cleared here, but
        /// picker_ColorChanged checks pencilColor first.
        /// </summary>
        private void btnColorPicker_Click(object sender, RoutedEventArgs e)
        {
                canvasEnabled = false;
                pencilColor = true;
                border.Visibility = Visibility.Collapsed;
                ContentPanelCanvas.Visibility = Visibility.Collapsed;
                grdMenuItems.Visibility = Visibility.Collapsed;
                grdMenu.Visibility = Visibility.Collapsed;
                ColorOk.Visibility = Visibility.Visible;
                ColorCancel.Visibility = Visibility.Visible;
                picker.Visibility = Visibility.Visible;
                btnMenu.Visibility = Visibility.Collapsed;
                btnplay.Visibility = Visibility.Collapsed;
                grdSaveNew.Visibility = Visibility.Collapsed;
                btnShowMenu.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Opening the menu disables drawing. Drawing comes back through
        /// LayoutRoot_MouseLeftButtonDown or a color OK or Cancel.
        /// </summary>
        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {

            if (grdMenu.Visibility == Visibility.Collapsed)
            {
                grdMenu.Visibility = Visibility.Visible;
                gridSlider.Visibility = Visibility.Collapsed;
                grdMenuItems.Visibility = Visibility.Visible;
                grdMenu.Visibility = Visibility.Visible;
                canvasEnabled = false;
                picker.Visibility = Visibility.Collapsed;
                ColorOk.Visibility = Visibility.Collapsed;
                BGColorOk.Visibility = Visibility.Collapsed;
                ColorCancel.Visibility = Visibility.Collapsed;
                grdSave.Visibility = Visibility.Collapsed;
                grdSaveNew.Visibility = Visibility.Collapsed;
            }
            else
            {
                grdMenu.Visibility = Visibility.Collapsed;
                grdSaveNew.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Tapping the layout root is the path that turns drawing back on after the menu disabled
        /// it.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.grdLayoutEnabled)
            {
                this.grdMenuItems.Visibility = Visibility.Collapsed;
                this.grdMenu.Visibility = Visibility.Collapsed;

                this.canvasEnabled = true;

            }            
        }

        /// <summary>
        /// Applies whatever pickPencilColor holds. Only picker_ColorChanged sets it while pencil
        /// mode is on.
        /// </summary>
        private void ColorOk_Click(object sender, RoutedEventArgs e)
        {
            if (pickerEnabled)
            {
             
                    this.pencilColor = true;
                    this.pencilNewColor = this.pickPencilColor;
                    this.picker.Visibility = Visibility.Collapsed;
                    this.ColorCancel.Visibility = Visibility.Collapsed;
                    this.border.Visibility = Visibility.Visible;
                    this.ContentPanelCanvas.Visibility = Visibility.Visible;
                    this.canvasEnabled = true;
                    this.ColorOk.Visibility = Visibility.Collapsed;
                    this.btnMenu.Visibility = Visibility.Visible;
                    this.btnplay.Visibility = Visibility.Visible;
                    this.btnShowMenu.Visibility = Visibility.Visible;
              

            }

                
        }

        /// <summary>
        /// Copying the choice into app.setBgColor is what makes SaveDoodleDoo write this background
        /// and lets it survive a return to this page.
        /// </summary>
        private void BGColorOk_Click(object sender, RoutedEventArgs e)
        {
            if (pickerEnabled)
            {
                    this.pencilColor = false;

                    this.backGroundFill = this.pickBgColor;

                    app.setBgColor = this.backGroundFill;

                    this.picker.Visibility = Visibility.Collapsed;
                    this.ColorCancel.Visibility = Visibility.Collapsed;
                    this.border.Visibility = Visibility.Visible;
                    this.ContentPanelCanvas.Visibility = Visibility.Visible;
                    this.canvasEnabled = true;
                    this.ContentPanelCanvas.Background = new SolidColorBrush(backGroundFill);
                    this.BGColorOk.Visibility = Visibility.Collapsed;
                    this.btnMenu.Visibility = Visibility.Visible;
                    this.btnplay.Visibility = Visibility.Visible;
                    this.btnShowMenu.Visibility = Visibility.Visible;

                
            }            
        }

        /// <summary>
        /// If strokes exist and the user picks OK, the list is handed over through app.Content and
        /// the save panel opens without clearing anything. Clearing happens only after a successful
        /// save. Cancel, or an empty doodle, clears the canvas right away.
        /// </summary>
        private void NewCanvas_Click(object sender, EventArgs e)
        {
            btnTechSupport.Visibility = Visibility.Visible;

            if (this.objectPointListCollection.Count != 0)
            {

                if (MessageBox.Show("Do you want to save Doodle?", "New Canvas!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                   
                    app.Content = this.objectPointListCollection;
                    grdSave.Visibility = Visibility.Visible;
                    if (app.Filename == null || app.Filename == "")
                    {
                        Filename.Text = "";
                    }
                   
                    grdSaveNew.Visibility = Visibility.Collapsed;
                }

                else
                {
                   
                    this.objectPointListCollection.Clear();
                    ClearDoodle();
                }
                
              grdSaveNew.Visibility = Visibility.Collapsed;
              picker.Visibility = Visibility.Collapsed;

            }
            else
            {
               
                this.objectPointListCollection.Clear();
                ClearDoodle();
                
                grdSaveNew.Visibility = Visibility.Collapsed;
                picker.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Drawing stays off until the save panel is cancelled or doodleSave_Click runs. The name
        /// box is filled with the last file name used, if there is one.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {

            app.Content = this.objectPointListCollection;
                        
            this.grdSaveNew.Visibility = Visibility.Collapsed;

            ContentPanelCanvas.IsHitTestVisible = false;
            btnTechSupport.Visibility = Visibility.Visible;
            grdSave.Visibility = Visibility.Visible;
            if (app.Filename == null || app.Filename == "")
            {
                Filename.Text = "";
            }
            else
            {
                Filename.Text = app.Filename;
            }
            
        }

        private void doodleSaveCancel_Click(object sender, EventArgs e)
        {
            grdSave.Visibility = Visibility.Collapsed;
            ContentPanelCanvas.IsHitTestVisible = true;
        }

        private void Gallery_Click(object sender, EventArgs e)
        {
            btnTechSupport.Visibility = Visibility.Visible;
            
            this.NavigationService.Navigate(new Uri("/OpenDoodle.xaml", UriKind.Relative));
            grdSaveNew.Visibility = Visibility.Collapsed;
        }

        private void btnBrushSize_Click(object sender, RoutedEventArgs e)
        {
            gridSlider.Visibility = Visibility.Visible;
            grdMenuItems.Visibility = Visibility.Collapsed;
            grdMenu.Visibility = Visibility.Collapsed;
        }

        private void sldrBrush_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            gridSlider.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Convert.ToInt32 rounds halves to the nearest even number, so a value of 12.5 gives 12
        /// and 13.5 gives 14.
        /// </summary>
        private void sldrBrush_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iBrushSize = Convert.ToInt32(sldrBrush.Value);
        }

        private void bgGallery_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Filename_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Shows grdSaveNew and the tech-support button in opposite states, and closes the other
        /// panels either way.
        /// </summary>
        private void btnShowMenu_Click(object sender, RoutedEventArgs e)
        {
            

            if (grdSaveNew.Visibility == Visibility.Collapsed)
            {
                grdSaveNew.Visibility = Visibility.Visible;
                grdSave.Visibility = Visibility.Collapsed;
                grdMenu.Visibility = Visibility.Collapsed;
                gridSlider.Visibility = Visibility.Collapsed;
                btnTechSupport.Visibility = Visibility.Collapsed;
            }
            else
            {
                grdSaveNew.Visibility = Visibility.Collapsed;
                btnTechSupport.Visibility = Visibility.Visible;
                grdMenu.Visibility = Visibility.Collapsed;
                gridSlider.Visibility = Visibility.Collapsed;
            }
        }

        private void doodleSave_Click(object sender, RoutedEventArgs e)
        {
            // Drawing is turned back on before the name is checked, so an empty name leaves the
            // save panel open with drawing enabled.
            ContentPanelCanvas.IsHitTestVisible = true;

            if (Filename.Text == "")
            {
                MessageBox.Show("Please give a name to your Doodle");
                return;
            }

            this.SaveDoodleDoo();
        }

        /// <summary>
        /// Example: the name " My Doodle " is stored as "my doodle.txt", and a name that already
        /// ends in ".txt" is not extended again. FileMode.Create overwrites any file with the same
        /// name in the store's root.
        /// </summary>
        private void SaveDoodleDoo()
        {
            if (Filename.Text != "")
            {

                try
                {
                    app.Filename = Filename.Text.Trim().ToLower();
                    if (!app.Filename.EndsWith(".txt"))
                    {
                        app.Filename += ".txt";
                    }
                    using (IsolatedStorageFile IStorage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // app.Content must have been set by Save_Click or NewCanvas_Click.
                        // setBgColor is seeded on load, by ClearDoodle and by BGColorOk_Click.
                        List<PointsList> listObjCollection = (List<PointsList>)app.Content;
                        Color choosenBgcolor = (Color)app.setBgColor;

                        StreamWriter writeFile = new StreamWriter(new IsolatedStorageFileStream(app.Filename, FileMode.Create, FileAccess.ReadWrite, IStorage));

                        // Each stroke is written as a "b" line, a "w" line and a "c" line, then
                        // one "p x y" line per point, then "LINE_BREAK". The same background value
                        // is repeated for every stroke.
                        foreach (PointsList pList in listObjCollection)
                        {
                            Color choosenColor = pList.currentColor;
                            int choosenBrushsize = pList.currentBrushSize;
                            

                            string bgLine = "b " + choosenBgcolor;
                            string colorLine = "c " + choosenColor;
                            string widthLine = "w " + choosenBrushsize;

                            writeFile.WriteLine(bgLine);
                            writeFile.WriteLine(widthLine);
                            writeFile.WriteLine(colorLine);
                            

                            foreach (Point p in pList.pointsListCollection)
                            {
                                // ToString uses the current culture, so the decimal separator in
                                // the file follows the device settings.
                                string xval = p.X.ToString();
                                string yval = p.Y.ToString();
                                string writedata = "p " + xval + " " + yval;
                                writeFile.WriteLine(writedata);
                            }
                            writeFile.WriteLine("LINE_BREAK");
                            
                        }
                        writeFile.Close();
                        // app.Content is released once the file is written, so a later save needs
                        // it set again.
                        app.Content = null;
                        
                    }
                }
                catch (Exception exc)
                {
                    // On error the method returns before clearing, so the doodle stays on screen
                    // and in the collection.
                    MessageBox.Show(exc.Message);
                    return;
                }

                
            }
            // Reached only after a successful write, because a non-empty name is checked by the
            // caller. It clears the stored strokes and resets the canvas for a new doodle.
            MessageBox.Show("Doodle Saved !!");
            grdSave.Visibility = Visibility.Collapsed;
            grdSaveNew.Visibility = Visibility.Collapsed;
            this.objectPointListCollection.Clear();
            ClearDoodle();
        }

        /// <summary>
        /// Either color mode may be open, so both OK buttons are hidden. The pending picker values
        /// are kept but not applied.
        /// </summary>
        private void ColorCancel_Click(object sender, RoutedEventArgs e)
        {
          
            if (pickerEnabled)
            {

                this.pencilColor = false;
                this.border.Visibility = Visibility.Visible;
                this.canvasEnabled = true;
                this.btnMenu.Visibility = Visibility.Visible;
                this.btnplay.Visibility = Visibility.Visible;
                this.btnShowMenu.Visibility = Visibility.Visible;
               
                this.picker.Visibility = Visibility.Collapsed;
                this.ColorCancel.Visibility = Visibility.Collapsed;
                this.ContentPanelCanvas.Visibility = Visibility.Visible;

                this.ColorOk.Visibility = Visibility.Collapsed;
                this.BGColorOk.Visibility = Visibility.Collapsed;
                
            }

        }

        private void btnTechSupport_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/TechnicalSupport.xaml", UriKind.Relative));
        }
        
    }
}
