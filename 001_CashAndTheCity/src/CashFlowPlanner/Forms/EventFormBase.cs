/*
 * Supplies the event fields shared by the event dialogs: an income/expense choice, one type
 * drop-down per direction, a description, a delete check box and OK/Cancel buttons. The form
 * itself only serves as a container: DisplayOn moves its panel into a host form, and OK sets the
 * host's DialogResult. OnShow fills both drop-downs from TypeList, with an empty item first and an
 * add-new item last; choosing add-new opens the event type dialog and, on OK, stores and selects
 * the new type. Event2Form and Form2Event copy data between an event and the controls, and edits
 * are reported through FormDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
    public class EventFormBase : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton ExpenseRadioButton;
        private System.Windows.Forms.RadioButton IncomeRadioButton;
        private System.Windows.Forms.CheckBox DeleteBox;
        private System.Windows.Forms.Button DlgCancelButton;
        private System.Windows.Forms.Button DlgOkButton;
        private System.Windows.Forms.ComboBox ExpenseEventTypeBox;
        private System.Windows.Forms.ComboBox IncomeEventTypeBox;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox DescriptionBox;
        private System.ComponentModel.IContainer components = null;
        private CFEventTypeList m_TypeList;

        /// <summary>
        /// The host form whose DialogResult the OK button sets.
        /// </summary>
        private Form m_ParentForm;
        /// <summary>
        /// Bound lists rebuilt by initEventTypeDropDowns; index 0 holds the empty item and the last
        /// entry is the add-new item.
        /// </summary>
        private List<CFEventType> m_IncomeTypesToDisplay = new List<CFEventType>();
        private List<CFEventType> m_ExpenseTypesToDisplay = new List<CFEventType>();

        /// <summary>
        /// Shared sentinel items; the selection handlers recognise the add-new item by comparing
        /// the selected item with this instance.
        /// </summary>
        static private CFEventType sm_EmptyType = new CFEventType("");
        static private CFEventType sm_AddNewEventType = new CFEventType(CultResources.STR_NewEventTypeItem);

        /// <summary>
        /// Read once from the current thread's culture when the type is initialised;
        /// RemoveNonDigits uses only its first character.
        /// </summary>
        static private String m_decimalPoint = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventFormBase));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.IncomeEventTypeBox = new System.Windows.Forms.ComboBox();
            this.DlgOkButton = new System.Windows.Forms.Button();
            this.ExpenseRadioButton = new System.Windows.Forms.RadioButton();
            this.IncomeRadioButton = new System.Windows.Forms.RadioButton();
            this.DeleteBox = new System.Windows.Forms.CheckBox();
            this.DlgCancelButton = new System.Windows.Forms.Button();
            this.DescriptionBox = new System.Windows.Forms.TextBox();
            this.ExpenseEventTypeBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Plus.bmp");
            this.imageList1.Images.SetKeyName(1, "Munis.bmp");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.IncomeEventTypeBox);
            this.panel1.Controls.Add(this.DlgOkButton);
            this.panel1.Controls.Add(this.ExpenseRadioButton);
            this.panel1.Controls.Add(this.IncomeRadioButton);
            this.panel1.Controls.Add(this.DeleteBox);
            this.panel1.Controls.Add(this.DlgCancelButton);
            this.panel1.Controls.Add(this.DescriptionBox);
            this.panel1.Controls.Add(this.ExpenseEventTypeBox);
            this.panel1.Controls.Add(this.label5);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // IncomeEventTypeBox
            // 
            this.IncomeEventTypeBox.BackColor = System.Drawing.SystemColors.Window;
            this.IncomeEventTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IncomeEventTypeBox.FormattingEnabled = true;
            resources.ApplyResources(this.IncomeEventTypeBox, "IncomeEventTypeBox");
            this.IncomeEventTypeBox.Name = "IncomeEventTypeBox";
            this.IncomeEventTypeBox.DropDown += new System.EventHandler(this.IncomeEventTypeBox_DropDown);
            this.IncomeEventTypeBox.SelectedIndexChanged += new System.EventHandler(this.IncomeEventTypeBox_SelectedIndexChanged);
            this.IncomeEventTypeBox.Click += new System.EventHandler(this.IncomeEventTypeBox_Click);
            this.IncomeEventTypeBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncomeEventTypeBox_MouseDown);
            this.IncomeEventTypeBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.IncomeEventTypeBox_PreviewKeyDown);
            // 
            // DlgOkButton
            // 
            resources.ApplyResources(this.DlgOkButton, "DlgOkButton");
            this.DlgOkButton.Name = "DlgOkButton";
            this.DlgOkButton.UseVisualStyleBackColor = true;
            this.DlgOkButton.Click += new System.EventHandler(this.DlgOkButton_Click);
            // 
            // ExpenseRadioButton
            // 
            resources.ApplyResources(this.ExpenseRadioButton, "ExpenseRadioButton");
            this.ExpenseRadioButton.ImageList = this.imageList1;
            this.ExpenseRadioButton.Name = "ExpenseRadioButton";
            this.ExpenseRadioButton.UseVisualStyleBackColor = true;
            this.ExpenseRadioButton.CheckedChanged += new System.EventHandler(this.ExpenseRadioButton_CheckedChanged);
            this.ExpenseRadioButton.Click += new System.EventHandler(this.ExpenseRadioButton_CheckedChanged);
            // 
            // IncomeRadioButton
            // 
            resources.ApplyResources(this.IncomeRadioButton, "IncomeRadioButton");
            this.IncomeRadioButton.ImageList = this.imageList1;
            this.IncomeRadioButton.Name = "IncomeRadioButton";
            this.IncomeRadioButton.UseVisualStyleBackColor = true;
            this.IncomeRadioButton.CheckedChanged += new System.EventHandler(this.IncomeRadioButton_CheckedChanged);
            this.IncomeRadioButton.Click += new System.EventHandler(this.IncomeRadioButton_CheckedChanged);
            // 
            // DeleteBox
            // 
            resources.ApplyResources(this.DeleteBox, "DeleteBox");
            this.DeleteBox.Name = "DeleteBox";
            this.DeleteBox.UseVisualStyleBackColor = true;
            this.DeleteBox.CheckedChanged += new System.EventHandler(this.SomeControl_DataChanged);
            // 
            // DlgCancelButton
            // 
            this.DlgCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.DlgCancelButton, "DlgCancelButton");
            this.DlgCancelButton.Name = "DlgCancelButton";
            this.DlgCancelButton.UseVisualStyleBackColor = true;
            // 
            // DescriptionBox
            // 
            resources.ApplyResources(this.DescriptionBox, "DescriptionBox");
            this.DescriptionBox.Name = "DescriptionBox";
            // 
            // ExpenseEventTypeBox
            // 
            this.ExpenseEventTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ExpenseEventTypeBox.FormattingEnabled = true;
            resources.ApplyResources(this.ExpenseEventTypeBox, "ExpenseEventTypeBox");
            this.ExpenseEventTypeBox.Name = "ExpenseEventTypeBox";
            this.ExpenseEventTypeBox.DropDown += new System.EventHandler(this.ExpenseEventTypeBox_DropDown);
            this.ExpenseEventTypeBox.SelectedIndexChanged += new System.EventHandler(this.ExpenseEventTypeBox_SelectedIndexChanged);
            this.ExpenseEventTypeBox.Click += new System.EventHandler(this.ExpenseEventTypeBox_Click);
            this.ExpenseEventTypeBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ExpenseEventTypeBox_MouseDown);
            this.ExpenseEventTypeBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ExpenseEventTypeBox_PreviewKeyDown);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // EventFormBase
            // 
            this.AcceptButton = this.DlgOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.DlgCancelButton;
            this.Controls.Add(this.panel1);
            this.Name = "EventFormBase";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public EventFormBase(Form i_ParentForm)
        {
            InitializeComponent();
            m_ParentForm = i_ParentForm;
        }

        public void DisplayOn(Control i_ParentControl)
        {
            panel1.Parent = i_ParentControl;
        }

        public CFEventTypeList TypeList
        {
            get { return m_TypeList; }
            set { m_TypeList = value; }
        }

        public bool IsDeleteBoxChecked()
        {
            return DeleteBox.Checked;
        }

        /// <summary>
        /// TypeList must be set first, because the drop-downs are rebuilt from it on every showing.
        /// </summary>
        public void OnShow()
        {
            initEventTypeDropDowns();
            IncomeEventTypeBox.DisplayMember = "Name";
            ExpenseEventTypeBox.DisplayMember = "Name";
            IncomeEventTypeBox.ValueMember = "Name";
            ExpenseEventTypeBox.ValueMember = "Name";
        }

        private void initEventTypeDropDowns()
        {
            // The data sources are detached first so that assigning the same list instances again
            // rebinds them, and the combo boxes show the rebuilt contents.
            IncomeEventTypeBox.DataSource = null;
            ExpenseEventTypeBox.DataSource = null;

            m_IncomeTypesToDisplay.Clear();
            m_IncomeTypesToDisplay.AddRange(TypeList.IncomeEventTypes);
            // Add-new goes last and the empty item is inserted at index 0; e.g. types A and B give
            // [empty, A, B, add-new].
            m_IncomeTypesToDisplay.Add(sm_AddNewEventType);
            m_IncomeTypesToDisplay.Insert(0, sm_EmptyType);

            m_ExpenseTypesToDisplay.Clear();
            m_ExpenseTypesToDisplay.AddRange(TypeList.ExpenseEventTypes);
            m_ExpenseTypesToDisplay.Add(sm_AddNewEventType);
            m_ExpenseTypesToDisplay.Insert(0, sm_EmptyType);

            IncomeEventTypeBox.DataSource = m_IncomeTypesToDisplay;
            ExpenseEventTypeBox.DataSource = m_ExpenseTypesToDisplay;
        }

        /// <summary>
        /// If neither radio button is checked, the event gets no type and an Unknown direction. A
        /// checked side may still carry the empty sentinel.
        /// </summary>
        public void Form2Event(CFEventData i_Event)
        {
            if (IncomeRadioButton.Checked)
            {
                i_Event.EventType = (CFEventType)IncomeEventTypeBox.SelectedItem;
                i_Event.Direction = CFDirection.Income;
            }
            else
            {
                if (ExpenseRadioButton.Checked)
                {
                    i_Event.EventType = (CFEventType)ExpenseEventTypeBox.SelectedItem;
                    i_Event.Direction = CFDirection.Expense;
                }
                else
                {
                    i_Event.EventType = null;
                    i_Event.Direction = CFDirection.Unknown;
                }
            }
            i_Event.Description = DescriptionBox.Text;
        }

        public void Event2Form(CFEventData i_Event, bool i_bNew)
        {
            // The delete box is offered only when editing, and it starts unchecked on each
            // showing.
            DeleteBox.Visible = !i_bNew;
            DeleteBox.Checked = false;

            if (i_Event == null)
            {
                // With no event, no direction is chosen and both drop-downs show the empty item.
                IncomeRadioButton.Checked = false;
                ExpenseRadioButton.Checked = false;
                ExpenseEventTypeBox.BackColor = DescriptionBox.BackColor;
                IncomeEventTypeBox.SelectedIndex = 0;
                ExpenseEventTypeBox.SelectedIndex = 0;
                DescriptionBox.Text = "";
            }
            else
            {
                // An event with Unknown direction leaves the radio buttons and drop-downs as they
                // were.
                selectEventType(i_Event.Direction, i_Event.EventType);
                DescriptionBox.Text = i_Event.Description;
            }
        }

        private void selectEventType(CFDirection i_dir, CFEventType i_etype)
        {
            // Checking a radio button runs its CheckedChanged handler, which gives the other
            // drop-down the form background and clears its text; the other drop-down is then reset
            // to the empty item. Assigning Text to a drop-down list selects the item whose
            // displayed name matches the type's string form.
            if (i_dir==CFDirection.Income)
            {
                IncomeRadioButton.Checked = true;
                IncomeEventTypeBox.Text = (string)i_etype;
                ExpenseEventTypeBox.SelectedIndex = 0;
            }
            else
            {
                if (i_dir == CFDirection.Expense)
                {
                    ExpenseRadioButton.Checked = true;
                    IncomeEventTypeBox.SelectedIndex = 0;
                    ExpenseEventTypeBox.Text = (string)i_etype;
                }
            }
        }

        /// <summary>
        /// Clicking, pressing the mouse or pressing a key on a drop-down selects its direction, so
        /// the user need not pick the radio button first.
        /// </summary>
        private void IncomeEventTypeBox_Click(object sender, EventArgs e)
        {
            IncomeRadioButton.Checked = true;
        }

        private void IncomeEventTypeBox_MouseDown(object sender, MouseEventArgs e)
        {
            IncomeRadioButton.Checked = true;
        }

        private void IncomeEventTypeBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            IncomeRadioButton.Checked = true;
        }

        private void ExpenseEventTypeBox_Click(object sender, EventArgs e)
        {
            ExpenseRadioButton.Checked = true;
        }

        private void IncomeEventTypeBox_DropDown(object sender, EventArgs e)
        {
            // Forces the combo box to repaint at once as its list opens.
            IncomeEventTypeBox.Invalidate();
            IncomeEventTypeBox.Update();
        }

        private void ExpenseEventTypeBox_MouseDown(object sender, MouseEventArgs e)
        {
            ExpenseRadioButton.Checked = true;
        }

        private void ExpenseEventTypeBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ExpenseRadioButton.Checked = true;
        }

        private void ExpenseEventTypeBox_DropDown(object sender, EventArgs e)
        {
            ExpenseEventTypeBox.Invalidate();
            ExpenseEventTypeBox.Update();
        }

        private void IncomeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // This handler is also wired to Click, so clicking an already checked button reapplies
            // the styling. The chosen side takes the description box's background and stays in the
            // tab order. The other side takes the form background, loses its text and leaves the
            // tab order.
            if (IncomeRadioButton.Checked)
            {
                IncomeEventTypeBox.BackColor = DescriptionBox.BackColor;
                IncomeEventTypeBox.Invalidate();
                IncomeEventTypeBox.Update();
                ExpenseEventTypeBox.BackColor = this.BackColor;
                ExpenseEventTypeBox.Text = "";
                IncomeRadioButton.TabStop = true;
                IncomeEventTypeBox.TabStop = true;
                ExpenseRadioButton.TabStop = false;
                ExpenseEventTypeBox.TabStop = false;
                SomeControl_DataChanged(sender, e);
            }
        }

        /// <summary>
        /// Mirror of IncomeRadioButton_CheckedChanged for the expense side.
        /// </summary>
        private void ExpenseRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (ExpenseRadioButton.Checked)
            {
                ExpenseEventTypeBox.BackColor = DescriptionBox.BackColor;
                ExpenseEventTypeBox.Invalidate();
                ExpenseEventTypeBox.Update();
                IncomeEventTypeBox.BackColor = this.BackColor;
                IncomeEventTypeBox.Text = "";
                ExpenseRadioButton.TabStop = true;
                ExpenseEventTypeBox.TabStop = true;
                IncomeRadioButton.TabStop = false;
                IncomeEventTypeBox.TabStop = false;
                SomeControl_DataChanged(sender, e);
            }
        }

        /// <summary>
        /// Setting DialogResult closes the modal host form, whose FormClosing handler validates the
        /// input. A Close() after it would close the form again under Mono once validation refused.
        /// </summary>
        private void DlgOkButton_Click(object sender, EventArgs e)
        {
            m_ParentForm.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Keeps digits and the first decimal separator, and drops any digit after two decimals;
        /// e.g. with '.' as separator, '1a2.3.456' becomes '12.34': 'a' and the second '.' are
        /// dropped, '3' and '4' are kept, and '5' and '6' are dropped.
        /// </summary>
        static public string RemoveNonDigits(string text)
        {
            StringBuilder builder = new StringBuilder();
            bool encounteredDecimalPoint = false;
            int numDigitsAfterDecimalPoint = 0;
            foreach (char c in text)
            {
                if (Char.IsDigit(c) && numDigitsAfterDecimalPoint < 2)
                {
                    builder.Append(c);
                    if (encounteredDecimalPoint)
                        numDigitsAfterDecimalPoint++;
                }
                else
                {
                    if (c == m_decimalPoint[0] && !encounteredDecimalPoint)
                    {
                        builder.Append(c);
                        encounteredDecimalPoint = true;
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Raises FormDataChanged only when a handler is attached.
        /// </summary>
        private void SomeControl_DataChanged(object sender, EventArgs e)
        {
            if (FormDataChanged!=null)
                FormDataChanged(sender, e);
        }

        public event EventHandler FormDataChanged;

        private void IncomeEventTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the add-new item opens the event type dialog; if the dialog is not
            // confirmed, the selection returns to the empty item so add-new does not stay
            // selected. FormDataChanged is raised either way.
            if (((CFEventType)IncomeEventTypeBox.SelectedItem) == sm_AddNewEventType)
            {
                if (callAddEventTypeDialog(CFDirection.Income) != DialogResult.OK)
                {
                    IncomeEventTypeBox.SelectedIndex = 0;
                }
            }
            SomeControl_DataChanged(sender, e);
        }

        private void ExpenseEventTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((CFEventType)ExpenseEventTypeBox.SelectedItem) == sm_AddNewEventType)
            {
                if (callAddEventTypeDialog(CFDirection.Expense) != DialogResult.OK)
                {
                    ExpenseEventTypeBox.SelectedIndex = 0;
                }
            }
            SomeControl_DataChanged(sender, e);
        }

        private DialogResult callAddEventTypeDialog(CFDirection i_dir)
        {
            // The dialog starts with a fresh unnamed type, the requested direction and the shared
            // list. On OK the type is added under the direction the dialog reports, the drop-downs
            // are rebuilt and the new type is selected.
            EventTypeForm etf = EventTypeForm.GetInstance();
            etf.EventType = new CFEventType("");
            etf.Direction = i_dir;
            etf.TypeList = m_TypeList;
            DialogResult res = etf.ShowDialog();
            if (res == DialogResult.OK)
            {
                m_TypeList.AddEventType(etf.Direction, etf.EventType);
                initEventTypeDropDowns();
                selectEventType(etf.Direction, etf.EventType);
            }
            return res;
        }
    }
}
