// Stand-in for the DevExpress WinForms controls the program uses (not the real library): each
// control is a thin subclass of its Windows Forms twin; skins are names only, nothing is drawn.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register()
        {
            Skins.SkinManager.Default.Add("Coffee", "Liquid Sky", "Stardust", "Springtime", "Foggy", "High Contrast");
        }
    }
}

namespace DevExpress.Skins
{
    public class SkinContainer
    {
        public SkinContainer(string name) { SkinName = name; }
        public string SkinName { get; private set; }
    }

    public class SkinManager
    {
        public static readonly SkinManager Default = new SkinManager();
        private readonly List<SkinContainer> _skins = new List<SkinContainer>();

        private SkinManager()
        {
            Add("Blue", "Black", "Caramel", "Money Twins", "Lilian");
        }

        public IEnumerable<SkinContainer> Skins { get { return _skins; } }

        /// <summary>
        /// Does nothing in this stub; the DevExpress method turns on skinning of form title bars
        /// and borders.
        /// </summary>
        public static void EnableFormSkins() { }

        internal void Add(params string[] names)
        {
            foreach (string name in names)
                if (!_skins.Exists(s => s.SkinName == name))
                    _skins.Add(new SkinContainer(name));
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { LookAndFeel = new UserLookAndFeel { SkinName = "Blue" }; }
        public DefaultLookAndFeel(IContainer container) : this() { container.Add(this); }
        public UserLookAndFeel LookAndFeel { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; private set; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(object value) { Value = value; }
        public object Value { get; private set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
        public override bool Equals(object obj) { return obj != null && ToString() == obj.ToString(); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Properties of an editor; BeginInit/EndInit do nothing.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox _box;
        public RepositoryItemTextEdit(TextBox box) { _box = box; Mask = new Mask.MaskProperties(); }
        public Mask.MaskProperties Mask { get; private set; }
        public char PasswordChar { get { return _box.PasswordChar; } set { _box.PasswordChar = value; } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckBox _box;
        public RepositoryItemCheckEdit(CheckBox box) { _box = box; }
        public string Caption { get { return _box.Text; } set { _box.Text = value; } }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        private readonly ComboBox _box;
        private TextEditStyles _style;
        public RepositoryItemComboBox(ComboBox box) { _box = box; Buttons = new List<EditorButton>(); }
        public ComboBox.ObjectCollection Items { get { return _box.Items; } }
        public List<EditorButton> Buttons { get; private set; }
        public TextEditStyles TextEditStyle
        {
            get { return _style; }
            set { _style = value; _box.DropDownStyle = value == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Repository;

    public class XtraForm : Form { }

    public class XtraUserControl : UserControl { }

    public class SimpleButton : Button { }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; private set; }
        /// <summary>
        /// This stub stores the value's text and gives back Text, so a number set here comes back
        /// as a string; the DevExpress EditValue keeps the object that was set.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = value == null ? "" : value.ToString(); } }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; private set; }
        public object EditValue { get { return Checked; } set { Checked = value is bool ? (bool)value : false; } }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }
        public RepositoryItemComboBox Properties { get; private set; }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage { get { return (XtraTabPage)SelectedTab; } set { SelectedTab = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
