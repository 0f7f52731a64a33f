using System.Windows;

// The controls that set DefaultStyleKey (DropButton, DropProjectButton, IconBoxItem,
// IconDialogWindow, AppBarButton) find their styles in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
