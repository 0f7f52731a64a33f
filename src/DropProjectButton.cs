/*
 * Shows an existing IconProject, its DataContext, as a drop target: icons dropped from
 * DragAdornerHelper are copied into that project, renamed when their names clash, passed to
 * project.UpdateIconProject, and the dropped storyboard plays. If the project's file no longer
 * exists, the user is asked whether to delete the project entry instead. Mouse enter and leave
 * play the hover storyboards, and the left button sets and clears IsPressed. OnApplyTemplate must
 * run before any mouse event or drop, since the storyboards come from the resources of
 * PART_MainGrid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Implements Drop/Add buttons
    /// </summary>
    public class DropProjectButton : ContentControl
    {

        public static readonly DependencyProperty IsPressedMouseOverProperty =
            DependencyProperty.Register("IsPressedMouseOver", typeof(bool), typeof(DropProjectButton),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty CommandTagProperty =
            DependencyProperty.Register("CommandTag", typeof(object), typeof(DropProjectButton),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register("IsPressed", typeof(bool), typeof(DropProjectButton),
            new UIPropertyMetadata(false));
        /// <summary>
        /// These are filled in OnApplyTemplate. MainGrid and the storyboards are used without null
        /// checks, so the template must provide PART_MainGrid with the ready, dropped, cancel,
        /// hover and hoverout resources.
        /// </summary>
        private Grid MainGrid;
        internal Border dropborder;
        public Storyboard ready;
        public Storyboard dropped;
        public Storyboard cancel;
        private Storyboard hover;
        private Storyboard hoverout;
        public DropProjectButton()
        {
            this.DefaultStyleKey = typeof(DropProjectButton);
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            hover.Begin();
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            hoverout.Begin();
            base.OnMouseLeave(e);
        }
        public override void OnApplyTemplate()
        {
            MainGrid = this.GetTemplateChild("PART_MainGrid") as Grid;
            ready = MainGrid.Resources["ready"] as Storyboard;
            dropped = MainGrid.Resources["dropped"] as Storyboard;
            cancel = MainGrid.Resources["cancel"] as Storyboard;
            hover = MainGrid.Resources["hover"] as Storyboard;
            hoverout = MainGrid.Resources["hoverout"] as Storyboard;
            dropborder = this.GetTemplateChild("bor") as Border;
            base.OnApplyTemplate();
        }
        protected override void OnDrop(DragEventArgs e)
        {
            DropIcons();
            base.OnDrop(e);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // IsPressed is true from a left press until a left release over the control.
            IsPressed = true;
            base.OnMouseLeftButtonDown(e);
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            IsPressed = false;
            base.OnMouseLeftButtonUp(e);
        }
        /// <summary>
        /// Called when any icon is dropped.
        /// </summary>
        public void DropIcons()
        {
            // Works only when DataContext is an IconProject and DragAdornerHelper holds a payload;
            // unlike DropButton, it does not check DragStarted. In both outcomes the payload is
            // cleared at the end, so it cannot be dropped twice.
            IconProject project = this.DataContext as IconProject;
            if (project != null)
            {
                if (DragAdornerHelper.PayLoad != null)
                {
                    if (File.Exists(project.FilePath))
                    {
                        IEnumerable<Icon> collection = ((System.Collections.IList)DragAdornerHelper.PayLoad).Cast<Icon>();
                        List<Icon> list = new List<Icon>();
                        bool shareSettings=false;
                        IconSettings settings=null;
                        // When ValidateProperties passes and the project already has icons, the
                        // first icon's Settings serve as the template. Each new icon gets its own
                        // copy through project.Clone, and its ClonedPath is filled with that
                        // template's IconBrush.
                        if(project.ValidateProperties() && project.Icons.Count>0)
                        {
                            shareSettings=true;
                            settings=project.Icons[0].Settings;
                        }
                        foreach (Icon dropped in collection)
                        {
                            // Each dropped icon is copied into a new Icon tied to this project and
                            // its view model; the dragged instances themselves are not added.
                            Icon icon = new Icon();
                            icon.HasCharacterMap = dropped.HasCharacterMap;
                            icon.Name = dropped.Name;
                            icon.Settings.Character = dropped.Settings.Character;
                            icon.Settings.FontFamily = dropped.Settings.FontFamily;
                            icon.iconProject = project;
                            icon.viewModel = project.viewModel;
                            icon.Source = dropped.Source;
                            icon.GroupName = dropped.GroupName;
                            if (project.Icons == null)
                                project.Icons = new ObservableCollection<Icon>();
                            if (shareSettings && settings!=null)
                            {
                                icon.Settings =project.Clone(settings) as IconSettings;
                                icon.ClonedPath.Fill = settings.IconBrush;
                            }
                            // Clashes are checked against project.Icons, which already holds the
                            // icons added earlier in this loop, so two dropped icons named Home
                            // become Home and Home(1). Both branches add the icon; only the name
                            // differs.
                            var sameName = project.Icons.Where(existing => existing.Name == dropped.Name);
                            if (sameName.Count() == 0)
                            {
                                project.Icons.Add(icon);
                                list.Add(icon);
                            }
                            else
                            {
                                
                                icon.Name = GetDuplicateName(icon.Name);
                                project.Icons.Add(icon);
                                list.Add(icon);
                            }
                        }
                        // The new icons go to UpdateIconProject as one list after the loop, and
                        // then the dropped storyboard plays.
                        project.UpdateIconProject(list, false);
                        dropped.Begin();
                    }
                    else
                    {
                        IconMessage message = new IconMessage()
                        {
                            TitleString = "Warning",
                            CloseButtonVisibility = Visibility.Collapsed,
                            Message = "The file you requested has been removed or renamed from the computer. Do you want to delete this shortcut?",
                            ShowProgress = false,
                            Owner = Application.Current.MainWindow
                        };
                        // Only a true dialog result deletes the project; any other answer leaves
                        // it in place.
                        if (message.ShowDialog().Value)
                        {
                            project.Delete();
                        }
                    }
                    DragAdornerHelper.PayLoad = null;
                }
            }
        }
        /// <summary>
        /// Returns the duplicate name that should persist in a project
        /// </summary>
        /// <param name="_iconname"></param>
        /// <returns></returns>
        public string GetDuplicateName(string _iconname)
        {
            // Tries the name itself, then name(1), name(2) and so on, with no space before the
            // bracket, and returns the first one the project does not use. For example, with Home
            // and Home(1) taken, Home gives Home(2). Returns an empty string when DataContext is
            // not an IconProject.
            IconProject iconproject = this.DataContext as IconProject;
            if (iconproject != null)
            {
                int number = 0;
                while (true)
                {
                    string iconname;
                    if (number == 0)
                        iconname = _iconname;
                    else
                        iconname = _iconname + "(" + number.ToString() + ")";
                    IEnumerable<Icon> iconlist = iconproject.Icons.Where(icon => icon.Name == iconname);
                    if (iconlist.Count() == 0)
                    {
                        return iconname;
                    }
                    number++;
                }
            }
            return "";
        }
        public bool IsPressedMouseOver
        {
            get { return (bool)GetValue(IsPressedMouseOverProperty); }
            set { SetValue(IsPressedMouseOverProperty, value); }
        }
        public object CommandTag 
        {
            get { return GetValue(CommandTagProperty); }
            set { SetValue(CommandTagProperty, value); }
        }
        public bool IsPressed
        {
            get { return (bool)GetValue(IsPressedProperty); }
            set { SetValue(IsPressedProperty, value); }
        }

    }
}
