/*
 * Implements a list item for icons that supports inline renaming and multi-selection clicks. Two
 * mouse releases within 200 ms, F2, or EditCommand switch IsInEditMode on. The template's
 * PART_Text box then holds the draft name: Return or losing focus copies it into EditName, while
 * Escape drops it. Entering and leaving edit mode is mirrored onto an enclosing IconProjectDialog
 * when one exists, and committing a name marks the icon's project dirty. The iconBox field must be
 * assigned before clicks arrive on an item whose IsExtended is true, since the mouse handlers read
 * its selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Syncfusion.Windows.Shared;

namespace MetroGraphicsPackage
{
    public class IconBoxItem : ListBoxItem
    {
        public IconBoxItem()
        {
            // Points the control at a style keyed by its own type, so the theme's IconBoxItem
            // template, with parts such as PART_Text, is applied.
            this.DefaultStyleKey = typeof(IconBoxItem);
        }
        #region IconBoxItem Editing

        public bool HasCharacterMap
        {
            get { return (bool)GetValue(HasCharacterMapProperty); }
            set { SetValue(HasCharacterMapProperty, value); }
        }

        public static readonly DependencyProperty HasCharacterMapProperty =
            DependencyProperty.Register("HasCharacterMap", typeof(bool), typeof(IconBoxItem), new UIPropertyMetadata(false));

        internal IconBox iconBox;
        TextBox PART_Text;
        DispatcherTimer timer;
        internal TextBlock iconName;
        internal Popup dragpopup;
        Storyboard draganim;
        Border border;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // When several items are selected in extended mode, a plain press on one of them is
            // captured and handled, so the selection is not collapsed yet; Ctrl or Shift presses
            // fall through to normal selection handling.
            if (IsExtended && !(e.Source is EditButton) && IsSelected && iconBox.SelectedItems.Count > 1 && Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
            {
                this.CaptureMouse();
                e.Handled = true;
            }
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Timestamp in milliseconds of the previous left-button release; zero means no release has
        /// been seen yet.
        /// </summary>
        int timestamp;

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Mouse capture shows the press was taken by the branch above, so the release now
            // collapses the selection to this item alone.
            if (IsExtended && IsSelected && iconBox.SelectedItems.Count > 1 && this.IsMouseCaptured)
            {
                iconBox.SelectedItems.Clear();
                IsSelected = true;
                this.ReleaseMouseCapture();
            }

            // Two releases less than 200 ms apart count as a double click: releases at 1000 and
            // 1150 differ by 150 and trigger renaming, or, if the template has no text box, the
            // icon's dialog.
            if (timestamp != 0 && e.Timestamp - timestamp < 200)
            {
                if (PART_Text != null)
                {
                    var d = VisualUtils.FindAncestor(this, typeof(IconProjectDialog)) as IconProjectDialog;

                    PART_Text.Text = ((Icon)this.DataContext).Name;
                    IsInEditMode = true;

                    PART_Text.Focus();
                    PART_Text.SelectAll();

                    // Mirrors the edit state onto the enclosing dialog, if there is one.
                    if (d != null) d.IsInEditMode = true;
                }
                else
                {
                    Icon icon = DataContext as Icon;
                    if (icon != null)
                    {
                        icon.OpenDialog();
                    }
                }
            }
            timestamp = e.Timestamp;
            base.OnMouseLeftButtonUp(e);
        }

        public override void OnApplyTemplate()
        {
            iconName = this.GetTemplateChild("pathname") as TextBlock;
            border = this.GetTemplateChild("Bd") as Border;
            PART_Text = GetTemplateChild("PART_Text") as TextBox;
            // Losing focus is one of the two ways an edit is committed; the other is Return in
            // OnKeyDown.
            if (PART_Text != null)
                PART_Text.LostFocus += new RoutedEventHandler(PART_Text_LostFocus);

            base.OnApplyTemplate();
        }

        void PART_Text_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only acts while editing; after Escape has left edit mode, the focus loss that
            // follows commits nothing.
            if (IsInEditMode)
            {
                // The project is marked dirty only when the text differs from the last committed
                // name.
                if ((DataContext as Icon).iconProject != null && EditName != PART_Text.Text)
                {
                    //To indicate the project is modified
                    (DataContext as Icon).iconProject.IsDirty = true;
                }

                EditName = PART_Text.Text;
                IsInEditMode = false;
                var d = VisualUtils.FindAncestor(this, typeof(IconProjectDialog)) as IconProjectDialog;
                if (d != null) d.IsInEditMode = false;
            }
        }

        void draganim_Completed(object sender, EventArgs e)
        {
            // Hides the drag popup once its animation finishes.
            dragpopup.IsOpen = false;
        }
        #endregion

        #region IsHighLighted property
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(IconBoxItem), new UIPropertyMetadata(false));
        #endregion

        #region IsExtended Property
        public bool IsExtended
        {
            get { return (bool)GetValue(IsExtendedProperty); }
            set { SetValue(IsExtendedProperty, value); }
        }

        public static readonly DependencyProperty IsExtendedProperty =
            DependencyProperty.Register("IsExtended", typeof(bool), typeof(IconBoxItem), new UIPropertyMetadata(false));
        #endregion

        #region IsInEditMode Property
        /// <summary>
        /// Set true by double click, F2 and EditCommand; set false by Escape, Return, focus loss
        /// and ExitEditCommand.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(IconBoxItem), new UIPropertyMetadata(false));

        #endregion

        #region CommandBinding
        public static readonly RoutedUICommand EditCommand = new RoutedUICommand("EditCommand", "EditCommand", typeof(IconBoxItem));
        public static readonly RoutedUICommand ExitEditCommand = new RoutedUICommand("ExitEditCommand", "ExitEditCommand", typeof(IconBoxItem));

        protected override void OnInitialized(EventArgs e)
        {
            // The edit command can run only while the item is selected, as decided by
            // CanExecuteEditCommand.
            CommandBinding editCmdBind = new CommandBinding(EditCommand, ExecuteEditCommand, CanExecuteEditCommand);
            CommandBinding exitEditCmdBind = new CommandBinding(ExitEditCommand, ExecuteExitEditCommand); 
            this.CommandBindings.Add(editCmdBind);
            this.CommandBindings.Add(exitEditCmdBind);
            base.OnInitialized(e);
        }

        void ExecuteEditCommand(Object sender, ExecutedRoutedEventArgs args)
        {
            if (IsSelected)
            {
                // Unlike GoToEditMode, this only sets the flag; it neither seeds nor focuses
                // PART_Text.
                IsInEditMode = true;
            }

        }

        void CanExecuteEditCommand(Object sender, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = IsSelected;
        }

        void ExecuteExitEditCommand(Object sender, ExecutedRoutedEventArgs args)
        {
            IsInEditMode = false;
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (DataContext is Icon && PART_Text != null)
            {
                if (IsInEditMode == true)
                {
                    // Escape leaves edit mode without copying the text, so EditName keeps its
                    // previous value.
                    if (e.Key == Key.Escape)
                    {
                        IsInEditMode = false;
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Return)
                    {
                        // Unlike the focus-loss path, Return marks the project dirty even when the
                        // name is unchanged.
                        if ((DataContext as Icon).iconProject != null)
                        {
                            //To indicate the project is modified
                            (DataContext as Icon).iconProject.IsDirty = true;
                        }
                        EditName = PART_Text.Text;
                        IsInEditMode = false;
                        var d = VisualUtils.FindAncestor(this, typeof(IconProjectDialog)) as IconProjectDialog;
                        if (d != null) d.IsInEditMode = false;
                    }

                }
                else if (e.Key == Key.F2)
                {
                    // F2 is the keyboard route into renaming, reached only when not already
                    // editing.
                    GoToEditMode();
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Requires a template with PART_Text and an Icon as DataContext. The box is filled with
        /// the current name and fully selected, so typing replaces it.
        /// </summary>
        public void GoToEditMode()
        {
            var d = VisualUtils.FindAncestor(this, typeof(IconProjectDialog)) as IconProjectDialog;

            PART_Text.Text = ((Icon)this.DataContext).Name;
            IsInEditMode = true;

            PART_Text.Focus();
            PART_Text.SelectAll();

            if (d != null) d.IsInEditMode = true;

        }
        /// <summary>
        /// Last committed name from the text box; starts as an empty string and changes only on
        /// Return or focus loss while editing.
        /// </summary>
        public string EditName
        {
            get { return (string)GetValue(EditNameProperty); }
            set { SetValue(EditNameProperty, value); }
        }

        public static readonly DependencyProperty EditNameProperty =
            DependencyProperty.Register("EditName", typeof(string), typeof(IconBoxItem), new UIPropertyMetadata(""));

    }
}
