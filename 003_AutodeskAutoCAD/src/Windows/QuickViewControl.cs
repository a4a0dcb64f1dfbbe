using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// The pictures of a quick view, one level at a time (for example drawings, then the layouts
    /// of one drawing): a pin button and a list whose items show their names (editable where
    /// allowed). Double-click or Enter on an item is a thumbnail task (or opens the next level),
    /// its menu offers the item's two button tasks, and a name edited is a rename task.
    /// </summary>
    internal class QuickViewControl : UserControl
    {
        public delegate List<QuickViewData> GetListBoxData(int iLevel, int iPrevLevelItem);
        public delegate void PerformTaskEventHandler(object sender, PerformTaskEventArgs e);
        public delegate void DisplayChangedEventHandler(object sender, DisplayChangedEventArgs e);

        public enum TaskSource
        {
            LeftIcon,
            RightIcon,
            Thumbnail,
            TextLabel
        }

        public class PerformTaskEventArgs : EventArgs
        {
            public PerformTaskEventArgs(int level, int index, TaskSource taskSource)
            {
                Level = level;
                Index = index;
                TaskSource = taskSource;
            }

            public int Level { get; }
            public int Index { get; }
            public TaskSource TaskSource { get; }
        }

        public class RenameTaskEventArgs : PerformTaskEventArgs
        {
            public RenameTaskEventArgs(int level, int index, string oldName, string newName)
                : base(level, index, TaskSource.TextLabel)
            {
                OldName = oldName;
                NewName = newName;
            }

            public string OldName { get; }
            public string NewName { get; }
        }

        public class DisplayChangedEventArgs : EventArgs
        {
            public DisplayChangedEventArgs(int previousLevel, int currentLevel)
            {
                PreviousLevel = previousLevel;
                CurrentLevel = currentLevel;
            }

            public int PreviousLevel { get; }
            public int CurrentLevel { get; }
        }

        public event PerformTaskEventHandler PerformTask;
        public event DisplayChangedEventHandler DisplayChanged;

        private readonly GetListBoxData mGetListBoxData;
        private readonly ToggleButton mPinButton = new ToggleButton();
        protected readonly ListBox mListBox = new ListBox();
        private int mLevel;
        private int mPrevLevelItem = -1;
        private NameTextBox mEditBox;

        public int nMouseWheel;

        public QuickViewControl(GetListBoxData getListBoxData, int nPreferredImageWidthMouseWheel)
        {
            mGetListBoxData = getListBoxData;
            nMouseWheel = nPreferredImageWidthMouseWheel;
            Idle = true;

            mPinButton.Content = "\u2316";
            mPinButton.Click += (sender, e) => UpdatePinState(mPinButton.IsChecked == true);
            DockPanel.SetDock(mPinButton, Dock.Top);
            mPinButton.HorizontalAlignment = HorizontalAlignment.Right;

            FrameworkElementFactory name = new FrameworkElementFactory(typeof(NameTextBox));
            name.SetBinding(NameTextBox.mActualTextProperty, new Binding("ImageName"));
            name.SetBinding(NameTextBox.mIsEditableProperty, new Binding("IsImageNameEditable"));
            name.SetBinding(FrameworkElement.ToolTipProperty, new Binding("ImageToolTip"));
            name.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(NameTextBox_Loaded));
            mListBox.ItemTemplate = new DataTemplate { VisualTree = name };
            mListBox.MouseDoubleClick += (sender, e) => OpenSelected();
            mListBox.KeyDown += ListBox_KeyDown;
            mListBox.ContextMenuOpening += ListBox_ContextMenuOpening;
            mListBox.ContextMenu = new ContextMenu();
            mListBox.ContextMenu.Closed += (sender, e) => InvokedExternalUI = false;
            mListBox.PreviewMouseWheel += ListBox_PreviewMouseWheel;

            DockPanel panel = new DockPanel();
            panel.Children.Add(mPinButton);
            panel.Children.Add(mListBox);
            Content = panel;
            UpdateQuickViewUI(true, true);
        }

        public bool IsPinned { get; set; }

        /// <summary>
        /// False while a task runs: the control takes no new task until it is true again.
        /// </summary>
        public bool Idle
        {
            get { return IsEnabled; }
            set { IsEnabled = value; }
        }

        public bool IsEditMode
        {
            get { return mEditBox != null && !mEditBox.IsReadOnly; }
        }

        public bool IsContextMenuVisible { get; set; }

        /// <summary>
        /// True while the control shows other user interface (its menu).
        /// </summary>
        public bool InvokedExternalUI { get; set; }

        /// <summary>
        /// The control has no animation: never true.
        /// </summary>
        public bool AnimationON
        {
            get { return false; }
        }

        public int Level
        {
            get { return mLevel; }
        }

        public void UpdatePinState(bool bPin)
        {
            IsPinned = bPin;
            mPinButton.IsChecked = bPin;
        }

        /// <summary>
        /// Ends the editing of a name, taking what was typed.
        /// </summary>
        public void UpdateText()
        {
            if (IsEditMode)
                mEditBox.Update();
        }

        /// <summary>
        /// Asks for the items of the level shown again (bUpdateData); the margins need nothing here.
        /// </summary>
        public void UpdateQuickViewUI(bool bUpdateData, bool bUpdateMargin)
        {
            if (bUpdateData)
                mListBox.ItemsSource = mGetListBoxData(mLevel, mPrevLevelItem);
        }

        /// <summary>
        /// Shows a level: the items of the next level are those of the item chosen on this one.
        /// </summary>
        protected void ShowLevel(int iLevel, int iPrevLevelItem)
        {
            int previous = mLevel;
            mLevel = iLevel;
            mPrevLevelItem = iPrevLevelItem;
            UpdateQuickViewUI(true, false);
            if (DisplayChanged != null && previous != iLevel)
                DisplayChanged(this, new DisplayChangedEventArgs(previous, iLevel));
        }

        protected void OnPerformTask(PerformTaskEventArgs e)
        {
            if (PerformTask != null)
                PerformTask(this, e);
        }

        private QuickViewData SelectedData
        {
            get { return mListBox.SelectedItem as QuickViewData; }
        }

        private void OpenSelected()
        {
            QuickViewData data = SelectedData;
            if (data == null)
                return;
            OnPerformTask(new PerformTaskEventArgs(data.Level, data.Index, TaskSource.Thumbnail));
        }

        private void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            QuickViewData data = SelectedData;
            if (e.Key == Key.Return && !IsEditMode)
                OpenSelected();
            else if (e.Key == Key.Right && data != null && data.HasChild)
                ShowLevel(data.Level + 1, data.Index);
            else if (e.Key == Key.Left && mLevel > 0)
                ShowLevel(mLevel - 1, -1);
            else
                return;
            e.Handled = true;
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                return;
            nMouseWheel = Math.Max(1, nMouseWheel + Math.Sign(e.Delta));
            e.Handled = true;
        }

        /// <summary>
        /// The menu of an item: its two button tasks, then what the control adds.
        /// </summary>
        private void ListBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu menu = mListBox.ContextMenu;
            menu.Items.Clear();
            QuickViewData data = SelectedData;
            if (data != null)
            {
                AddMenuItem(menu, data.LeftButtonToolTip, () => OnPerformTask(new PerformTaskEventArgs(data.Level, data.Index, TaskSource.LeftIcon)));
                AddMenuItem(menu, data.RightButtonToolTip, () => OnPerformTask(new PerformTaskEventArgs(data.Level, data.Index, TaskSource.RightIcon)));
            }
            AddContextMenuItems(menu, data);
            InvokedExternalUI = IsContextMenuVisible = menu.Items.Count > 0;
            if (menu.Items.Count == 0)
                e.Handled = true;
        }

        protected virtual void AddContextMenuItems(ContextMenu menu, QuickViewData data)
        {
        }

        protected static void AddMenuItem(ContextMenu menu, string header, Action action)
        {
            if (string.IsNullOrEmpty(header))
                return;
            System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
            item.Header = header;
            item.Click += (sender, e) => action();
            menu.Items.Add(item);
        }

        private void NameTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            NameTextBox box = (NameTextBox)sender;
            box.Renamed -= NameTextBox_Renamed;
            box.Renamed += NameTextBox_Renamed;
            box.EditStateChanged -= NameTextBox_EditStateChanged;
            box.EditStateChanged += NameTextBox_EditStateChanged;
        }

        private void NameTextBox_EditStateChanged(object sender, EditStateChangedEventArgs e)
        {
            mEditBox = e.State == EditState.ReadWrite ? (NameTextBox)sender : null;
        }

        private void NameTextBox_Renamed(object sender, RenamedEventArgs e)
        {
            QuickViewData data = ((NameTextBox)sender).DataContext as QuickViewData;
            if (data != null)
                OnPerformTask(new RenameTaskEventArgs(data.Level, data.Index, e.OldName, e.NewName));
        }
    }

    /// <summary>
    /// The quick view of the open drawings and their layouts; its menu adds the window and file
    /// commands, which go to the command delegate.
    /// </summary>
    internal class QuickViewDocumentsControl : QuickViewControl
    {
        public enum QVCommand
        {
            WindowsArrangeIcons,
            WindowsTileVertically,
            WindowsTileHorizontally,
            WindowsCascade,
            CopyFileAsALink,
            CloseAll,
            CloseOtherFiles,
            SaveAll,
            CloseFile
        }

        public delegate void PerformQVCommandHandler(QVCommand command, int iLevel, int iLevelItem);

        private readonly PerformQVCommandHandler mPerformQVCommand;

        public QuickViewDocumentsControl(GetListBoxData getListBoxData, PerformQVCommandHandler performQVCommand, int nPreferredImageWidthMouseWheel)
            : base(getListBoxData, nPreferredImageWidthMouseWheel)
        {
            mPerformQVCommand = performQVCommand;
        }

        protected override void AddContextMenuItems(ContextMenu menu, QuickViewData data)
        {
            if (Level != 0)
                return;
            int index = data != null ? data.Index : -1;
            foreach (QVCommand command in Enum.GetValues(typeof(QVCommand)))
            {
                if (index < 0 && (command == QVCommand.CopyFileAsALink || command == QVCommand.CloseOtherFiles || command == QVCommand.CloseFile))
                    continue;
                QVCommand c = command;
                AddMenuItem(menu, ResxResource.GetString("QV_" + command), () => mPerformQVCommand(c, 0, index));
            }
        }
    }

    /// <summary>
    /// The quick view of the layouts of the current drawing.
    /// </summary>
    internal class QuickViewLayoutsControl : QuickViewControl
    {
        public QuickViewLayoutsControl(GetListBoxData getListBoxData, int nPreferredImageWidthMouseWheel)
            : base(getListBoxData, nPreferredImageWidthMouseWheel)
        {
        }
    }

    /// <summary>
    /// The window of a quick view: it lies above the status bar of the main window, across its
    /// width, as high as its content.
    /// </summary>
    internal class QuickViewFrame : System.Windows.Window
    {
        private readonly int mMaxLevel;

        public QuickViewFrame(int nMaxLevel)
        {
            mMaxLevel = nMaxLevel;
        }

        public int MaxLevel
        {
            get { return mMaxLevel; }
        }

        /// <summary>
        /// Places the window above the bottom of the main window's working area, with the given
        /// height; bShow shows it.
        /// </summary>
        public void UpdateQuickViewPlacement(double height, bool bPlace, bool bShow)
        {
            if (bPlace)
            {
                Rect area = SystemParameters.WorkArea;
                if (double.IsNaN(height) || height <= 0)
                    height = ActualHeight;
                Left = area.Left + Math.Max(0, (area.Width - ActualWidth) / 2);
                Top = area.Bottom - height;
            }
            if (bShow && !IsVisible)
                Show();
        }
    }
}
