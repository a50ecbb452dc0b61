/*
 * WinForms pieces for the handheld screens: a button with its image above its text, a form whose
 * centering and title bar are switched by properties, and a panel that stacks check boxes and
 * forwards their changes. It also has a text-and-value combo item, a wait cursor switch and an
 * alarm picker backed by SettingsManager. Controls.Helpers.Program holds a security flag that is
 * set through SetSecurityFlag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Torroza.Controls
{
    /// <summary>Button showing an image above its text.</summary>
    public class ImageButton : Button
    {
        public int MarginTop { get; set; }
        public bool ScaleImage { get; set; }

        public ImageButton()
        {
            // A top-centered image and bottom-centered text put the image above the text.
            ImageAlign = ContentAlignment.TopCenter;
            TextAlign = ContentAlignment.BottomCenter;
        }
    }

    /// <summary>Form that may hide its title bar.</summary>
    public class NonFullscreenForm : Form
    {
        public bool CenterFormOnScreen
        {
            get { return StartPosition == FormStartPosition.CenterScreen; }
            // Turning centering off sets Manual, so the form then opens at its own Location.
            set { StartPosition = value ? FormStartPosition.CenterScreen : FormStartPosition.Manual; }
        }

        public bool ShowTitle
        {
            get { return FormBorderStyle != FormBorderStyle.None; }
            // Hiding the title removes the border and the title bar together; the getter counts
            // any border other than None as showing the title.
            set { FormBorderStyle = value ? FormBorderStyle.FixedDialog : FormBorderStyle.None; }
        }
    }

    /// <summary>Panel of check boxes, one under another, reporting each change of state.</summary>
    public class CheckBoxPanel : Panel
    {
        public event EventHandler CheckBoxStateChanged;

        public CheckBox Add(string text, object tag)
        {
            // Each box is placed 22 pixels below the one before it, from its index among the
            // panel's controls; the third box added goes to y = 2 * 22 = 44. After Clear, the next
            // box starts at 0 again.
            var checkBox = new CheckBox { Text = text, Tag = tag, AutoSize = true, Location = new Point(0, Controls.Count * 22) };
            // The change is forwarded with the panel as the sender, so one handler can serve every
            // box.
            checkBox.CheckedChanged += (s, e) => { if (CheckBoxStateChanged != null) CheckBoxStateChanged(this, e); };
            Controls.Add(checkBox);
            return checkBox;
        }

        public void Clear()
        {
            Controls.Clear();
        }

        public IEnumerable<CheckBox> CheckBoxes
        {
            // Every child is cast to CheckBox, so the panel must hold only boxes added through
            // Add.
            get { foreach (Control control in Controls) yield return (CheckBox)control; }
        }
    }

    /// <summary>Item of a combo box: shown text and the value behind it.</summary>
    public class ComboBoxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public ComboBoxItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        /// <summary>
        /// Combo boxes display an item through ToString, so Text is shown and Value is kept behind
        /// it.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    public static class WaitCursor
    {
        public static void Start(Control control)
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void Stop(Control control)
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>Alarms whose reads are to be reported, kept in the settings.</summary>
    public class AlarmsPickerControl : UserControl
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public AlarmsPickerControl()
        {
            Controls.Add(_list);
            // Every value of the alarm enum is listed and is checked when its name is among the
            // names stored in the settings.
            var checkedAlarms = Core.Managers.SettingsManager.Current.Alarms;
            foreach (AT.Models.Events.Types alarm in Enum.GetValues(typeof(AT.Models.Events.Types)))
                _list.Items.Add(alarm, checkedAlarms.Contains(alarm.ToString()));
        }

        public void SaveCheckedAlarms()
        {
            var checkedAlarms = new List<string>();
            foreach (object alarm in _list.CheckedItems)
                checkedAlarms.Add(alarm.ToString());
            // Stores the names of the checked alarms and writes the settings file at once.
            Core.Managers.SettingsManager.Current.Alarms = checkedAlarms;
            Core.Managers.SettingsManager.Current.Save();
        }
    }
}

namespace Torroza.Controls.Helpers
{
    /// <summary>Handheld security flag, set by the program at its start.</summary>
    public static class Program
    {
        public static int SecurityFlag { get; private set; }

        public static void SetSecurityFlag(int flag)
        {
            SecurityFlag = flag;
        }
    }
}
