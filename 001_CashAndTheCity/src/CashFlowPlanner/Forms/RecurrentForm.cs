/*
 * Edits a recurring cash-flow event in a dialog and previews what saving it would do. The form
 * state is copied into the scratch object m_EventChecker on each change, which is validated and
 * used to build the text in DetailsBox, while m_Event is only written when the dialog closes with
 * OK and the checker passes. A day-selection panel for week-based or month-based periods is
 * swapped into panelDays as the period changes. The m_isShowing flag blocks the change handlers
 * while the code itself sets control values, so one programmatic change does not set off a chain
 * of refreshes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
    public partial class RecurrentForm : Form
    {
        /// <summary>
        /// The event being edited; null means the dialog adds a new event, which is only created at
        /// OK-close.
        /// </summary>
        CFRecurrent m_Event = null;
        /// <summary>
        /// Scratch copy that receives the current form values for validation, occurrence counts and
        /// insert previews, so m_Event stays untouched until the edit is accepted.
        /// </summary>
        CFRecurrent m_EventChecker = new CFRecurrent();
        EventFormBase m_BaseForm;
        WeekDaysForm m_WeekDaysForm;
        MonthDaysForm m_MonthDaysForm;
        Control m_CurDaysControl = null;
        /// <summary>
        /// Re-entrancy guard checked by updateDetails, PeriodBox_DataChanged and
        /// occurUpDown_onChange; set with try/finally around each programmatic value change.
        /// </summary>
        bool m_isShowing = false;

        /// <summary>
        /// Chooses which preview call addDetailsLine makes.
        /// </summary>
        private enum previewType
        {
            Insert = 0,
            Remove = 1,
            Created = 2,
            Passed = 3,
        }
             
        public RecurrentForm()
        {
            InitializeComponent();
            // The item position is cast straight to CFPeriod in form2Event and back in event2form,
            // so the order of these values must match the enum's numbering.
            this.PeriodBox.Items.AddRange(PeriodUtil.AllValues);
            m_BaseForm = new EventFormBase(this);
            m_BaseForm.DisplayOn(this.panel1);
            this.AcceptButton = m_BaseForm.AcceptButton;
            this.CancelButton = m_BaseForm.CancelButton;
            m_BaseForm.FormDataChanged += new EventHandler(SomeControl_DataChanged);

            m_WeekDaysForm = new WeekDaysForm();
            m_MonthDaysForm = new MonthDaysForm();
            m_WeekDaysForm.FormDataChanged += new EventHandler(panelDays_DataChanged);
            m_MonthDaysForm.FormDataChanged += new EventHandler(panelDays_DataChanged);
        }

        public CFRecurrent Event
        {
            get { return m_Event; }
            set { m_Event = value; }
        }

        public CFEventTypeList TypeList
        {
            get { return m_BaseForm.TypeList; }
            set { m_BaseForm.TypeList = value; }  
        }

        /// <summary>
        /// Set-up runs under the guard so the value changes it makes don't refresh anything; a
        /// single updateDetails follows once the guard is cleared.
        /// </summary>
        private void RecurrentForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                m_isShowing = true;
                try
                {
                    m_BaseForm.OnShow();
                    event2form();
                    this.OnlyFutureRB.Checked = true;
                    this.EndOfYearCBox.Checked = false;
                    updatePanelDays(m_Event);
                }
                finally { m_isShowing = false; }
                updateDetails(true);
            }
        }

        public bool IsDeleteBoxChecked()
        {
            // Always false while adding, since there is nothing stored to delete.
            return m_BaseForm.IsDeleteBoxChecked() && m_Event != null;
        }

        /// <summary>
        /// A negative period index falls back to enum value 0; the Once and Day periods write no
        /// day selection. Passing false skips the days forms, which PeriodBox_DataChanged does
        /// because the shown panel may still belong to the previous period.
        /// </summary>
        private void form2Event(CFRecurrent o_event, bool includingDaysForm = true)
        {
            o_event.FirstDate = this.FirstDateBox.Value.Date;
            o_event.UntilDate = this.UntilDateBox.Value.Date;
            o_event.AmountEditString = this.AmountBox.Text;
            o_event.Period = (CFPeriod)(this.PeriodBox.SelectedIndex < 0 ? 0 : this.PeriodBox.SelectedIndex);
            m_BaseForm.Form2Event(o_event);
            if (includingDaysForm) {
                switch (o_event.Period) {
                    case CFPeriod.Week:
                    case CFPeriod.TwoWeeks: case CFPeriod.ThreeWeeks: case CFPeriod.FourWeeks:
                        m_WeekDaysForm.Form2Event(o_event);
                        break;
                    case CFPeriod.Month:
                    case CFPeriod.TwoMonths:
                    case CFPeriod.Quarter: case CFPeriod.HalfYear: case CFPeriod.Year:
                        m_MonthDaysForm.Form2Event(o_event);
                        break;
                }
            }
        }

        /// <summary>
        /// For a new event the fields start at today for both dates, an empty amount, the first
        /// period and one occurrence.
        /// </summary>
        private void event2form()
        {
            m_BaseForm.Event2Form(m_Event, m_Event == null);

            if (m_Event == null)
            {
                this.Text = CultResources.STR_AddNewRecEventTitle;

                this.FirstDateBox.Value = DateUtil.Today;
                this.UntilDateBox.Value = DateUtil.Today;
                this.AmountBox.Text = "";
                this.PeriodBox.SelectedIndex = 0;
                this.OccurUpDown.Value = 1;
            }
            else
            {
                this.Text = CultResources.STR_EditRecEventTitle;

                this.FirstDateBox.Value = m_Event.FirstDate.Date;
                this.UntilDateBox.Value = m_Event.UntilDate.Date;
                this.AmountBox.Text = m_Event.AmountEditString;
                this.PeriodBox.SelectedIndex = (int)m_Event.Period;
                this.OccurUpDown.Value = m_Event.ProjectedOccurrence;
            }
        }

        /// <summary>
        /// Validation runs on the checker first, so a failed check leaves m_Event unchanged;
        /// cancelling the close keeps the dialog open for correction.
        /// </summary>
        private void RecurrentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                
                    this.form2Event(m_EventChecker);
                    string errMess = "";

                    if (m_EventChecker.CheckCorrectness(ref errMess))
                    {
                        if (m_Event == null)
                            m_Event = new CFRecurrent();
                        this.form2Event(m_Event);
                    }
                    else
                    {
                        MessageBox.Show(errMess,
                            CultResources.STR_ErrorEditingEvent,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                        e.Cancel = true;
                    }
                
            }
        }

        /// <summary>
        /// Rewriting Text moves the caret to the start; when that happens it is put one place left
        /// of where it was, matching the one character a keystroke removed, e.g. a letter typed at
        /// position 3 of "12" leaves "12" with the caret at 2.
        /// </summary>
        private void AmountBox_TextChanged(object sender, EventArgs e)
        {
            int cp = this.AmountBox.SelectionStart;
            this.AmountBox.Text = EventFormBase.RemoveNonDigits(this.AmountBox.Text);
            if (this.AmountBox.SelectionStart == 0 && cp > 0)
                this.AmountBox.SelectionStart = cp - 1;
            SomeControl_DataChanged(sender, e);
        }

        /// <summary>
        /// The until date becomes 31 December of the later year of today and the first date, so a
        /// first date in a later year than today ends the series at that later year's end. The
        /// picker is locked while the box is ticked.
        /// </summary>
        private void EndOfYearCBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.EndOfYearCBox.Checked)
            {
                DateTime reference = DateUtil.Today;
                if (reference < this.FirstDateBox.Value)
                    reference = this.FirstDateBox.Value;
                this.UntilDateBox.Value = new DateTime(reference.Year, 12, 31);
                this.UntilDateBox.Enabled = false;
            }
            else
            {
                this.UntilDateBox.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps OccurUpDown in step with the count the checker projects from the dates and period;
        /// the guard stops occurUpDown_onChange from pushing that value back into the until date.
        /// </summary>
        private void updateDetails(bool includingDaysForm=true)
        {
            if (m_isShowing) return;

            this.DetailsBox.Clear();
            form2Event(m_EventChecker, includingDaysForm);

            int projected = m_EventChecker.ProjectedOccurrence;
            if (this.OccurUpDown.Value != projected) {
                m_isShowing = true;
                try { this.OccurUpDown.Value = projected; }
                finally { m_isShowing = false; }
            }

            string errMess = "";
            if (m_EventChecker.CheckCorrectness(ref errMess))
            {
                this.DetailsBox.ForeColor = System.Drawing.SystemColors.WindowText;
                updateCorrectDetails();
            }
            else
            {
                this.DetailsBox.ForeColor = Color.Red;
                this.DetailsBox.Text = errMess;
            }
        }

        /// <summary>
        /// Adding shows up to 12 dates to insert. Editing shows the stored event's created and
        /// passed occurrences, then either what deletion removes, or what is discarded from the
        /// stored event and recreated from the checker's new settings.
        /// </summary>
        private void updateCorrectDetails()
        {
            if (m_Event == null)
            {
                addDetailsLine(previewType.Insert, CultResources.STR_Rec_EventsToCreate, 12);
            }
            else
            {
                addDetailsLine(previewType.Created, CultResources.STR_Rec_CreatedEvents);
                addDetailsLine(previewType.Passed, CultResources.STR_Rec_PassedEvents);
                if (IsDeleteBoxChecked())
                {
                    addDetailsLine(previewType.Remove, CultResources.STR_Rec_EventsToDelete);
                }
                else {
                    addDetailsLine(previewType.Remove, CultResources.STR_Rec_EventsToDiscard);
                    addDetailsLine(previewType.Insert, CultResources.STR_Rec_EventsToReCreate);
                }
            }
        }

        /// <summary>
        /// Remove and the two history previews read the stored m_Event, while Insert reads
        /// m_EventChecker; both propagation previews honour the only-future choice.
        /// </summary>
        private void addDetailsLine(previewType i_Type, string i_firstPhrase, int i_maxDates=2)
        {
            int count = 0;
            string dates = "";
            double amount = 0d;

            switch (i_Type)
            {
                case previewType.Created:
                    m_Event.PreviewAllEvents(out count, out dates, out amount, i_maxDates);
                    break;
                case previewType.Passed:
                    m_Event.PreviewPassedEvents(out count, out dates, out amount, i_maxDates);
                    break;
                case previewType.Remove:
                    m_Event.PreviewPropagateRemove(out count, out dates, out amount, this.OnlyFutureRB.Checked, i_maxDates);
                    break;
                case previewType.Insert:
                    m_EventChecker.PreviewPropagateInsert(out count, out dates, out amount, this.OnlyFutureRB.Checked, i_maxDates);
                    break;
            }
            this.DetailsBox.Text += String.Format(CultResources.STR_Rec_DetailsFormat,
                i_firstPhrase, count, dates, amount) + Environment.NewLine;
        }

        private void SomeControl_DataChanged(object sender, EventArgs e)
        {
            updateDetails(true);
        }
        /// <summary>
        /// Queued with BeginInvoke so the refresh runs after the days form has finished handling
        /// its own change.
        /// </summary>
        private void panelDays_DataChanged(object sender, EventArgs e)
        {
            this.BeginInvoke((MethodInvoker)(() => { updateDetails(true); }));
        }

        /// <summary>
        /// The first date is handled like a period change, so the days panel is rebuilt from it as
        /// well.
        /// </summary>
        private void FirstDateBox_ValueChanged(object sender, EventArgs e)
        {
            PeriodBox_DataChanged(sender, e);
        }

        /// <summary>
        /// Details are refreshed without the days forms, then the panel is rebuilt from the checker
        /// under the guard so loading it does not raise another refresh.
        /// </summary>
        private void PeriodBox_DataChanged(object sender, EventArgs e)
        {
            if (m_isShowing) return;

            updateDetails(false);
            m_isShowing = true;
            try { updatePanelDays(m_EventChecker); }
            finally { m_isShowing = false; }
        }

        /// <summary>
        /// Swapping detaches the previous control and parents the new one to panelDays, in front of
        /// labelDays; null leaves only the label visible.
        /// </summary>
        Control CurDaysControl
        {
            get { return m_CurDaysControl; }
            set
            {
                if (m_CurDaysControl != value)
                {
                    if (m_CurDaysControl != null)
                    {
                        m_CurDaysControl.Parent = null;
                    }
                    m_CurDaysControl = value;
                    if (m_CurDaysControl != null)
                    {
                        m_CurDaysControl.Parent = this.panelDays;
                        m_CurDaysControl.BringToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first means the Once and Day cases show just the label text.
        /// </summary>
        private void updatePanelDays(CFRecurrent i_event)
        {
            CurDaysControl = null;
            // A null event is shown as Once.
            switch (i_event == null ? CFPeriod.Once : i_event.Period)
            {
                case CFPeriod.Once:
                    this.labelDays.Text = CultResources.STR_LabelSelectPeriod;
                    break;
                case CFPeriod.Day:
                    this.labelDays.Text = CultResources.STR_LabelEachDay;
                    break;
                case CFPeriod.Week:
                case CFPeriod.TwoWeeks: case CFPeriod.ThreeWeeks: case CFPeriod.FourWeeks:
                    m_WeekDaysForm.Event2Form(i_event);
                    CurDaysControl = m_WeekDaysForm.BaseControl;
                    break;
                case CFPeriod.Month:
                case CFPeriod.TwoMonths:
                case CFPeriod.Quarter: case CFPeriod.HalfYear: case CFPeriod.Year:
                    m_MonthDaysForm.Event2Form(i_event);
                    CurDaysControl = m_MonthDaysForm.BaseControl;
                    break;
            }
        }

        private void OccurUpDown_ValueChanged(object sender, EventArgs e)
        {
            occurUpDown_onChange();
        }

        /// <summary>
        /// Setting ProjectedOccurrence on the checker gives a new until date, which is copied to
        /// the picker; the end-of-year box is unticked first, re-enabling the picker, because the
        /// date is no longer tied to year end. Setting the picker raises SomeControl_DataChanged,
        /// which refreshes the details.
        /// </summary>
        private void occurUpDown_onChange() {
            if (m_isShowing) return;

            form2Event(m_EventChecker);
            m_EventChecker.ProjectedOccurrence = (int)this.OccurUpDown.Value;
            if (this.UntilDateBox.Value != m_EventChecker.UntilDate.Date) {
                this.EndOfYearCBox.Checked = false;
                this.UntilDateBox.Value = m_EventChecker.UntilDate.Date;
            }
        }

        /// <summary>
        /// Deferred with BeginInvoke so the pressed key is already in the box's text when the value
        /// is read.
        /// </summary>
        private void OccurUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.BeginInvoke((MethodInvoker)(() => { occurUpDown_onChange(); }));
        }
    }

}
