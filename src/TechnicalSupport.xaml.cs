/*
 * Page that only loads its XAML-defined content, with no further code-behind logic.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace DoodlyDoo
{
    public partial class TechnicalSupport : PhoneApplicationPage
    {
        public TechnicalSupport()
        {
            InitializeComponent();
        }
    }
}
