/*
 * Runs an add-or-edit dialog for one cash-flow event. It owns the date and amount fields and
 * embeds the shared EventFormBase panel, which holds type, direction, description and the
 * OK/Cancel buttons. Callers set TypeList, and set Event to edit or EventToCopy to add from a
 * template, before showing the form. Each time the form becomes visible the panel is refreshed and
 * the fields are loaded. Closing with OK checks the input on a scratch event and only then writes
 * it into Event, creating one when adding; a failed check keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;


namespace CashFlowPlanner.Forms
{
    public class EventForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DateTimePicker DateBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox AmountBox;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Null while adding; after a successful OK close it holds the event the caller reads back.
        /// </summary>
        private CFEvent m_Event;
        private CFEvent m_EventToCopy;
        /// <summary>
        /// Scratch object the input is written to for checking, so a rejected entry never alters
        /// m_Event.
        /// </summary>
        private CFEvent m_EventChecker = new CFEvent();
        private EventFormBase m_BaseForm;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventForm));
            this.DateBox = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.AmountBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // DateBox
            // 
            resources.ApplyResources(this.DateBox, "DateBox");
            this.DateBox.Name = "DateBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "Plus.bmp");
            this.imageList1.Images.SetKeyName(1, "Minus.bmp");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // AmountBox
            // 
            resources.ApplyResources(this.AmountBox, "AmountBox");
            this.AmountBox.Name = "AmountBox";
            this.AmountBox.TextChanged += new System.EventHandler(this.AmountBox_TextChanged);
            // 
            // EventForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AmountBox);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DateBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.EventForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public EventForm()
        {
            InitializeComponent();
            // The base form's panel is moved into panel1, and its OK/Cancel buttons become this
            // form's Enter and Escape buttons.
            m_BaseForm = new EventFormBase(this);
            m_BaseForm.DisplayOn(panel1);
            this.AcceptButton = m_BaseForm.AcceptButton;
            this.CancelButton = m_BaseForm.CancelButton;
        }

        public CFEvent Event
        {
            get { return m_Event; }
            set { m_Event = value; }
        }

        public CFEvent EventToCopy
        {
            get { return m_EventToCopy; }
            set { m_EventToCopy = value; }
        }

        public CFEventTypeList TypeList
        {
            get { return m_BaseForm.TypeList; }
            set { m_BaseForm.TypeList = value; }
        }

        private void EventForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                m_BaseForm.OnShow();
                event2form();
            }
        }

        /// <summary>
        /// For a new event (m_Event null) this returns false whatever the box shows.
        /// </summary>
        public bool IsDeleteBoxChecked()
        {
            return m_BaseForm.IsDeleteBoxChecked() && m_Event != null;
        }

        private void form2Event(CFEvent o_event)
        {
            o_event.Date = DateBox.Value.Date;
            o_event.AmountEditString = AmountBox.Text;
            m_BaseForm.Form2Event(o_event);
        }

        private void event2form()
        {
            // EventToCopy is cleared at the end, so a template is used for one showing only; with
            // neither event set, the date falls back to today and the amount is empty.
            bool bNew = m_Event == null;
            CFEvent evt = bNew ? m_EventToCopy : m_Event;

            m_BaseForm.Event2Form(evt, bNew);
            
            if (bNew)
                Text = CultResources.STR_AddNewEventTitle;
            else
                Text = CultResources.STR_EditEventTitle;

            if (evt==null)
            {
                DateBox.Value = DateUtil.Today;
                AmountBox.Text = "";
            } 
            else
            {
                DateBox.Value = evt.Date;
                AmountBox.Text = evt.AmountEditString;
            }
            EventToCopy = null;
        }

        private void EventForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                form2Event(m_EventChecker);
                string errorMessage = "";
                if (m_EventChecker.CheckCorrectness(ref errorMessage))
                {
                    if (m_Event == null)
                        m_Event = new CFEvent();
                    form2Event(m_Event);
                }
                else
                {
                    MessageBox.Show(errorMessage, CultResources.STR_ErrorEditingEvent, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            }
        }

        private void AmountBox_TextChanged(object sender, EventArgs e)
        {
            int iPrevPos = AmountBox.SelectionStart;
            // Replacing Text moves the caret to the start, so the caret is put one place back from
            // where it was; e.g. typing 'x' after '12' leaves '12' with the caret at 2 instead of
            // 3.
            AmountBox.Text = EventFormBase.RemoveNonDigits(AmountBox.Text);
            if (AmountBox.SelectionStart == 0 && iPrevPos > 0)
                AmountBox.SelectionStart = iPrevPos -1;
        }
    }
}
