// Stand-in for the ColorPicker of the Coding4Fun Windows Phone toolkit. No package source here
// serves that toolkit, so this small control gives MainPage only what it uses of it: a ColorPicker
// made in XAML or with new, and a ColorChanged event raised each time the user moves one of its
// red, green and blue sliders, with the colour they make, which the swatch above them shows.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Coding4Fun.Phone.Controls
{
    public delegate void ColorChangedHandler(object sender, Color color);

    public class ColorPicker : UserControl
    {
        private Slider red = new Slider { Foreground = new SolidColorBrush(Colors.Red) };
        private Slider green = new Slider { Foreground = new SolidColorBrush(Colors.Green) };
        private Slider blue = new Slider { Foreground = new SolidColorBrush(Colors.Blue) };
        private Rectangle swatch = new Rectangle { Height = 120, Fill = new SolidColorBrush(Colors.Black) };

        public event ColorChangedHandler ColorChanged;

        public ColorPicker()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(swatch);
            foreach (Slider slider in new Slider[] { red, green, blue })
            {
                slider.Maximum = 255;
                slider.ValueChanged += slider_ValueChanged;
                panel.Children.Add(slider);
            }
            Content = panel;
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Color color = Color.FromArgb(255, (byte)red.Value, (byte)green.Value, (byte)blue.Value);
            swatch.Fill = new SolidColorBrush(color);
            if (ColorChanged != null)
            {
                ColorChanged(this, color);
            }
        }
    }
}
