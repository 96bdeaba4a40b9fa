/*
 * ListBox subclass whose content and look come from its XAML part.
 */
using System.Windows.Controls;

namespace ControlLibrary;

public partial class UserListBox : ListBox
{
    public UserListBox()
    {
        InitializeComponent();
    }
}
