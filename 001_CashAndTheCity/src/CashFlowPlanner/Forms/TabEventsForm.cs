/*
 * Shows the active account's filtered events in a read-only grid and turns double-clicks,
 * context-menu choices and the Delete key into add, edit, copy, move and delete actions. Changes
 * go through the account (AddEvent, RemoveEvent, the Move methods), and the grid follows them
 * through EventsBindingSource, which is bound to FilteredEvents. After a change the form looks the
 * event up in FilteredEvents and uses that position as the grid row to select. BindToPlan must run
 * before any dialog or grid handler, because they use m_Plan and m_ActiveAccount without null
 * checks. A filter panel sits in the top split panel, and the splitter follows its collapsed
 * state.
 */
namespace CashFlowPlanner.Forms
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using CashFlowPlanner.Model;
    using CashFlowPlanner.Properties;
    using System.Collections.Generic;

	/// <summary>
	/// The form's content is placed into a host control through DisplayOn, which moves panel1
	/// rather than showing this form.
	/// </summary>
	public class TabEventsForm : Form, ITabContentForm
	{
        /// <summary>
        /// Root container for the splitter, filter and grid, so reparenting it moves the whole
        /// visible content.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Its Current item is what every handler treats as the selected event.
        /// </summary>
        private System.Windows.Forms.BindingSource EventsBindingSource;
        /// <summary>
        /// Holds the images keyed "Empty.bmp" and "Recurrent.bmp" that CellFormatting puts into the
        /// Recurrent column.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        public System.Windows.Forms.DataGridView EventsGrid;
        private System.Windows.Forms.ContextMenuStrip EventsGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEventEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemRecurrentEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEventDelete;
        private System.Windows.Forms.ToolStripMenuItem MenuItemMoveUp;
        private System.Windows.Forms.ToolStripMenuItem MenuItemMoveDown;
        private System.Windows.Forms.DataGridViewTextBoxColumn WeekDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn IncExp;
        private System.Windows.Forms.DataGridViewTextBoxColumn EventType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewImageColumn Recurrent;
        /// <summary>
        /// Amount/AmountDouble and Balance/BalanceDouble are pairs formatted N0 and N2;
        /// HandleUISettingsChange shows one column of each pair.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Amount;
        private System.Windows.Forms.DataGridViewTextBoxColumn AmountDouble;
        private System.Windows.Forms.DataGridViewTextBoxColumn Balance;
        private System.Windows.Forms.DataGridViewTextBoxColumn BalanceDouble;
        private System.Windows.Forms.ToolStripMenuItem MenuItemCreateACopy;
        /// <summary>
        /// Panel1 is fixed in size and holds the filter form; Panel2 holds the grid and takes any
        /// resize.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Owns the context menu, binding source and image list, so Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // for performance, load the fonts only when used
        Font m_GridRegularFont = null;
        /// <summary>
        /// A null bold font marks that neither font has been captured yet; CellFormatting sets both
        /// at the same time.
        /// </summary>
        Font m_GridBoldFont = null;

        // dialogs
        EventForm m_eventForm;

        /// <summary>
        /// Created lazily by createAdjustBalanceForm and reused for both adding and editing.
        /// </summary>
        AdjustBalanceForm m_adjustBalanceForm;

        /// <summary>
        /// Supplied by the constructor; recurrent edits are handed to it.
        /// </summary>
        TabRecurrentForm m_TabRecurrentForm;
        /// <summary>
        /// Its collapse state drives the splitter position through m_FilterForm_OnCollapsedChange.
        /// </summary>
        FilterForm m_FilterForm;

        /// <summary>
        /// Set by BindToPlan and cleared by UnbindFromPlan.
        /// </summary>
        CashFlowPlan m_Plan;
        /// <summary>
        /// Always the plan's MainAccount while bound; all reads and changes to events go through
        /// it.
        /// </summary>
        CFAccount m_ActiveAccount;

        // -------------------------------------------------------------------
        // constructor
        public TabEventsForm(TabRecurrentForm i_TabRecurrentForm)
		{
			// Must come first, since the lines below use splitContainer1 and EventsGrid.
			InitializeComponent();

            // filter form
            m_FilterForm = new FilterForm();
            // Called once directly so the splitter matches the filter's starting state before any
            // toggle fires.
            m_FilterForm_OnCollapsedChange();
            m_FilterForm.DisplayOn(splitContainer1.Panel1);
            // From here on, each collapse or expand of the filter resizes the top panel.
            m_FilterForm.OnCollapsedChange += new FilterForm.SimpleHandler(m_FilterForm_OnCollapsedChange);

            m_TabRecurrentForm = i_TabRecurrentForm;

            // Mono's grid removes the selected rows on Delete by itself, without UserDeletingRow,
            // so the key is taken here and goes through the same confirmation.
            EventsGrid.AllowUserToDeleteRows = false;
            EventsGrid.KeyDown += new KeyEventHandler(EventsGrid_KeyDown);

            // Applies the decimal-display setting to the columns at start-up.
            HandleUISettingsChange();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the lazily made dialogs and cached
            // fonts are not.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabEventsForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.EventsGrid = new System.Windows.Forms.DataGridView();
            this.WeekDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IncExp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Recurrent = new System.Windows.Forms.DataGridViewImageColumn();
            this.Amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AmountDouble = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Balance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BalanceDouble = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventsGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemEventEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemRecurrentEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemCreateACopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEventDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.EventsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EventsGrid)).BeginInit();
            this.EventsGridContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EventsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.EventsGrid);
            // 
            // EventsGrid
            // 
            this.EventsGrid.AllowUserToAddRows = false;
            this.EventsGrid.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.EventsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.EventsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.EventsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WeekDay,
            this.Date,
            this.IncExp,
            this.EventType,
            this.Description,
            this.Recurrent,
            this.Amount,
            this.AmountDouble,
            this.Balance,
            this.BalanceDouble});
            this.EventsGrid.ContextMenuStrip = this.EventsGridContextMenu;
            this.EventsGrid.DataSource = this.EventsBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.EventsGrid.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.EventsGrid, "EventsGrid");
            this.EventsGrid.MultiSelect = false;
            this.EventsGrid.Name = "EventsGrid";
            this.EventsGrid.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.EventsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.EventsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.EventsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.EventsGrid_CellDoubleClick);
            this.EventsGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.EventsGrid_CellFormatting);
            this.EventsGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.EventsGrid_CellMouseDown);
            this.EventsGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.EventsGrid_UserDeletingRow);
            // 
            // WeekDay
            // 
            this.WeekDay.DataPropertyName = "DayOfWeek";
            resources.ApplyResources(this.WeekDay, "WeekDay");
            this.WeekDay.Name = "WeekDay";
            this.WeekDay.ReadOnly = true;
            // 
            // Date
            // 
            this.Date.DataPropertyName = "Date";
            resources.ApplyResources(this.Date, "Date");
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            // 
            // IncExp
            // 
            this.IncExp.DataPropertyName = "DirectionName";
            resources.ApplyResources(this.IncExp, "IncExp");
            this.IncExp.Name = "IncExp";
            this.IncExp.ReadOnly = true;
            // 
            // EventType
            // 
            this.EventType.DataPropertyName = "EventTypeName";
            resources.ApplyResources(this.EventType, "EventType");
            this.EventType.Name = "EventType";
            this.EventType.ReadOnly = true;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Description.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.Description, "Description");
            this.Description.MaxInputLength = 256;
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            // 
            // Recurrent
            // 
            this.Recurrent.DataPropertyName = "Recurrent";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Recurrent.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.Recurrent, "Recurrent");
            this.Recurrent.Name = "Recurrent";
            this.Recurrent.ReadOnly = true;
            this.Recurrent.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Recurrent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Amount
            // 
            this.Amount.DataPropertyName = "Amount";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            this.Amount.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.Amount, "Amount");
            this.Amount.MaxInputLength = 12;
            this.Amount.Name = "Amount";
            this.Amount.ReadOnly = true;
            // 
            // AmountDouble
            // 
            this.AmountDouble.DataPropertyName = "AmountDouble";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N2";
            dataGridViewCellStyle7.NullValue = null;
            this.AmountDouble.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.AmountDouble, "AmountDouble");
            this.AmountDouble.Name = "AmountDouble";
            this.AmountDouble.ReadOnly = true;
            // 
            // Balance
            // 
            this.Balance.DataPropertyName = "Balance";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "N0";
            dataGridViewCellStyle8.NullValue = null;
            this.Balance.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.Balance, "Balance");
            this.Balance.Name = "Balance";
            this.Balance.ReadOnly = true;
            // 
            // BalanceDouble
            // 
            this.BalanceDouble.DataPropertyName = "BalanceDouble";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "N2";
            dataGridViewCellStyle9.NullValue = null;
            this.BalanceDouble.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.BalanceDouble, "BalanceDouble");
            this.BalanceDouble.Name = "BalanceDouble";
            this.BalanceDouble.ReadOnly = true;
            // 
            // EventsGridContextMenu
            // 
            this.EventsGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemEventEdit,
            this.MenuItemRecurrentEdit,
            this.MenuItemMoveUp,
            this.MenuItemMoveDown,
            this.MenuItemCreateACopy,
            this.MenuItemEventDelete});
            this.EventsGridContextMenu.Name = "ContextMenu";
            resources.ApplyResources(this.EventsGridContextMenu, "EventsGridContextMenu");
            // 
            // MenuItemEventEdit
            // 
            resources.ApplyResources(this.MenuItemEventEdit, "MenuItemEventEdit");
            this.MenuItemEventEdit.Name = "MenuItemEventEdit";
            this.MenuItemEventEdit.Click += new System.EventHandler(this.MenuItemEventEdit_Click);
            // 
            // MenuItemRecurrentEdit
            // 
            resources.ApplyResources(this.MenuItemRecurrentEdit, "MenuItemRecurrentEdit");
            this.MenuItemRecurrentEdit.Name = "MenuItemRecurrentEdit";
            this.MenuItemRecurrentEdit.Click += new System.EventHandler(this.MenuItemRecurrentEdit_Click);
            // 
            // MenuItemMoveUp
            // 
            resources.ApplyResources(this.MenuItemMoveUp, "MenuItemMoveUp");
            this.MenuItemMoveUp.Name = "MenuItemMoveUp";
            this.MenuItemMoveUp.Click += new System.EventHandler(this.MenuItemMoveUp_Click);
            // 
            // MenuItemMoveDown
            // 
            resources.ApplyResources(this.MenuItemMoveDown, "MenuItemMoveDown");
            this.MenuItemMoveDown.Name = "MenuItemMoveDown";
            this.MenuItemMoveDown.Click += new System.EventHandler(this.MenuItemMoveDown_Click);
            // 
            // MenuItemCreateACopy
            // 
            resources.ApplyResources(this.MenuItemCreateACopy, "MenuItemCreateACopy");
            this.MenuItemCreateACopy.Name = "MenuItemCreateACopy";
            this.MenuItemCreateACopy.Click += new System.EventHandler(this.MenuItemCreateACopy_Click);
            // 
            // MenuItemEventDelete
            // 
            resources.ApplyResources(this.MenuItemEventDelete, "MenuItemEventDelete");
            this.MenuItemEventDelete.Name = "MenuItemEventDelete";
            this.MenuItemEventDelete.Click += new System.EventHandler(this.MenuItemEventDelete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Empty.bmp");
            this.imageList1.Images.SetKeyName(1, "Recurrent.bmp");
            // 
            // TabEventsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "TabEventsForm";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EventsGrid)).EndInit();
            this.EventsGridContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EventsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Collapsed leaves 4 pixels below the top of FieldsGroup visible; expanded shows all of
        /// it. For example, with FieldsGroup at Y=10 and height 120, the splitter goes to 14 when
        /// collapsed and 130 when expanded.
        /// </summary>
        private void m_FilterForm_OnCollapsedChange()
        {
            if (m_FilterForm.Collapsed)
                splitContainer1.SplitterDistance = m_FilterForm.FieldsGroup.Location.Y + 4;
            else
                splitContainer1.SplitterDistance = m_FilterForm.FieldsGroup.Location.Y
                    + m_FilterForm.FieldsGroup.Size.Height;
        }

		/// <summary>
		/// Moves panel1 under the given parent; the form object keeps handling the events of the
		/// moved controls.
		/// </summary>
		public void DisplayOn(Control i_ParentControl)
		{
            this.panel1.Parent = i_ParentControl;
        }

        // -------------------------------------------------------------------
        // data-binding

        public void BindToPlan(CashFlowPlan i_Plan)
        {
            m_Plan = i_Plan;
            m_ActiveAccount = i_Plan.MainAccount;
            m_FilterForm.InitFromAccount(m_ActiveAccount);
            // Row indexes in the grid match indexes in FilteredEvents, which the
            // select-after-change code relies on.
            this.EventsBindingSource.DataSource = m_ActiveAccount.FilteredEvents;
            // Mono's grid finds its columns' properties only when its own DataSource is set.
            this.EventsGrid.DataSource = null;
            this.EventsGrid.DataSource = this.EventsBindingSource;
        }

        /// <summary>
        /// Clearing the data source empties the grid; m_FilterForm is not reset here.
        /// </summary>
        public void UnbindFromPlan()
        {
            m_Plan = null;
            m_ActiveAccount = null;
            this.EventsBindingSource.DataSource = null;
        }

        /// <summary>
        /// Settings.Default.ShowDecimals chooses between the whole-number and the two-decimal
        /// columns. Call it again after the setting changes.
        /// </summary>
        public void HandleUISettingsChange()
        {
            // columns visibility
            EventsGrid.Columns["Amount"].Visible = !Settings.Default.ShowDecimals;
            EventsGrid.Columns["AmountDouble"].Visible = Settings.Default.ShowDecimals;
            EventsGrid.Columns["Balance"].Visible = !Settings.Default.ShowDecimals;
            EventsGrid.Columns["BalanceDouble"].Visible = Settings.Default.ShowDecimals;
        }

        // -------------------------------------------------------------------
        // getters

        private EventForm eventForm
        {
            // One EventForm is shared by add, edit and copy, so each caller sets Event and
            // EventToCopy before showing it.
            get
            {
                if (m_eventForm == null)
                    m_eventForm = new EventForm();
                return m_eventForm;
            }
        }

        /// <summary>
        /// Keeps a single AdjustBalanceForm for the lifetime of this form.
        /// </summary>
        private void createAdjustBalanceForm()
        {
            if (m_adjustBalanceForm == null)
                m_adjustBalanceForm = new AdjustBalanceForm();
        }

        // -------------------------------------------------------------------
        // Grid events

        private void EventsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The adjuster test must come before the CFEvent test, because CellFormatting treats
            // adjusters as CFEvents; the other order would open the ordinary event editor for
            // them.
            if (EventsBindingSource.Current is CFBalanceAdjuster)
                callEditAdjustBalanceDialog();
            else if (EventsBindingSource.Current is CFEvent)
            {
                CFRecurrent recurrent = (EventsBindingSource.Current as CFEvent).Recurrent;
                // ColumnIndex is -1 on the row header. A double-click on the Recurrent icon of a
                // linked event opens the recurrent editor; anywhere else, or when the event has no
                // link, the event editor opens.
                if (e.ColumnIndex >= 0 && EventsGrid.Columns[e.ColumnIndex].Name == "Recurrent"
                    && recurrent != null)
                    m_TabRecurrentForm.CallEditRecurrentDialog(recurrent);
                else
                    callEditEventDialog();
            }
        }

        // -------------------------------------------------------------------
        // add/edit an event

        public void CallAddEventDialog(CFEvent eventToCopy = null)
        {
            // Clears any event left from an earlier edit on the shared form; after OK,
            // eventForm.Event is read back as the new event.
            eventForm.Event = null;
            // Null for a plain add; MenuItemCreateACopy_Click passes the selected event so the
            // dialog starts from its values.
            eventForm.EventToCopy = eventToCopy;
            eventForm.TypeList = m_Plan.TypeList;
            DialogResult res = eventForm.ShowDialog();
            if (res == DialogResult.OK)
            {
                // The same add path as balance adjusters, so the new row is selected and scrolled
                // into view.
                addNewEvent(eventForm.Event);
            }
        }

        private void callEditEventDialog()
        {
            // initialize children dialog
            eventForm.Event = (CFEvent)EventsBindingSource.Current;
            // The type list is refreshed each time, since the plan may have changed since the form
            // was created.
            eventForm.TypeList = m_Plan.TypeList;
            // do it!
            DialogResult res = eventForm.ShowDialog();
            if (res == DialogResult.OK)
            {
                // The dialog's delete box replaces the message-box confirmation and removes the
                // event with the same arguments as confirmAndDeleteEvent.
                if (eventForm.IsDeleteBoxChecked())
                {
                    // delete the record
                    m_ActiveAccount.RemoveEvent(eventForm.Event, true, false);
                }
                else
                {
                    // select the edited event again; it may be filtered out now
                    int index = m_ActiveAccount.FilteredEvents.IndexOf(eventForm.Event);
                    // For example, if the edit moves the date outside the active filter, IndexOf
                    // returns -1 and no row stays selected.
                    if (index >= 0)
                        EventsGrid.Rows[index].Selected = true;
                    else
                        EventsGrid.ClearSelection();
                }
            }
        }

        // add event and display
        private void addNewEvent(CFEvent i_event)
        {
            // add event
            m_ActiveAccount.AddEvent(i_event, false);

            // reduce Idx if filter is on and line added is filtered
            int idx = m_ActiveAccount.FilteredEvents.IndexOf(i_event);

            // grid events are ordered by date as well
            if (idx >= 0)
            {
                // display selected row
                EventsGrid.Rows[idx].Selected = true;

                // scroll grid to displayed view
                scrollToEventIndex(idx);
            }
            else
            {
                // the new event is filtered out: clear the selection
                EventsGrid.ClearSelection();
            }
        }

        /// <summary>
        /// Selects the account's current event and puts it about seven rows below the top of the
        /// view.
        /// </summary>
        public void ScrollToCurrentEvent()
        {
            int idx = m_ActiveAccount.GetCurFilteredEventIndex();
            // The index can be -1 or past the grid's rows, for example when the current event is
            // filtered out, so both bounds are checked.
            if (idx >= 0 && idx < EventsGrid.Rows.Count)
            {
                // display selected row
                EventsGrid.Rows[idx].Cells[0].Selected = true;

                // scroll grid to displayed view
                idx = idx < 7 ? 0 : (idx - 7);
                // For example, index 20 makes row 13 the first row shown, and index 5 gives 0,
                // because the top cannot go above the first row.
                EventsGrid.FirstDisplayedScrollingRowIndex = idx;
            }
        }

        // scroll datagridview so that requested index becomes at least 7 rows visible
        // at perform insert record before
        private void scrollToEventIndex(int index)
        {
            // Row above the view: the view moves up so the row sits seven rows below the top, or
            // the top becomes row 0 for indexes under 7.
            if (EventsGrid.FirstDisplayedScrollingRowIndex > index)
            {
                // if required row is too high (no 7 free rows above), display the 7 rows before
                index = index < 7 ? 0 : (index - 7);
                EventsGrid.FirstDisplayedScrollingRowIndex = index;
            }

            // Row more than 20 rows below the top: for example, with the top at 0 and index 30,
            // the top becomes 17 and the row sits 13 rows down. After the first branch this test
            // is false, because the top is already above the index.
            if ((EventsGrid.FirstDisplayedScrollingRowIndex + 20) < index)
            {
                // if required row is too low (no 7 free rows below), display the 7 rows after
                index = index < 13 ? 0 : (index - 13);
                EventsGrid.FirstDisplayedScrollingRowIndex = index;
            }
        }
        #region ADJUST BALANCE

        /// <summary>
        /// The caller supplies the balance to show; on OK the new adjuster goes through addNewEvent
        /// like any other event.
        /// </summary>
        public void CallAddAdjustBalanceDialog(int iCurrentBalance)
        {
            createAdjustBalanceForm();
            m_adjustBalanceForm.Event = null;
            m_adjustBalanceForm.CurrentBalance = iCurrentBalance;
            // The title is set on each call because the same form also serves edits, which set a
            // different title.
            m_adjustBalanceForm.Text = CultResources.STR_AdjustBalanceTitle;
            DialogResult res = m_adjustBalanceForm.ShowDialog();
            if (res == DialogResult.OK)
            {
                addNewEvent(m_adjustBalanceForm.Event);
            }
            
        }

        private void callEditAdjustBalanceDialog()
        {
            // initialize children dialog
            createAdjustBalanceForm();
            // Only reached from CellDoubleClick when Current is a CFBalanceAdjuster, so the cast
            // holds.
            m_adjustBalanceForm.Event = (CFBalanceAdjuster)EventsBindingSource.Current;
            m_adjustBalanceForm.Text = CultResources.STR_EditAdjustBalanceTitle;

            // do it!
            DialogResult res = m_adjustBalanceForm.ShowDialog();
            if (res == DialogResult.OK)
            {
            }
        }

        #endregion

        #region GRID EVENTS
        // -------------------------------------------------------------------
        // grid events to cutomize display of cells

        private void EventsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Runs for each cell as it is painted; the cast assumes each bound item is a CFEvent.
            DataGridViewCell cell = EventsGrid[e.ColumnIndex, e.RowIndex];
            string colName = EventsGrid.Columns[e.ColumnIndex].Name;
            DataGridViewRow lineItem = EventsGrid.Rows[e.RowIndex];
            CFEvent anEvent = (CFEvent)lineItem.DataBoundItem;

            #region Colour part of the grid
            // Only the Date branch writes to the row's DefaultCellStyle, so its colours cover the
            // whole row; the other branches change only the one cell through e.CellStyle. For the
            // background, today's yellow wins over the to-check light yellow, which wins over
            // white.
            if (colName == "Date")
            {
                // apply a light gray to past lines
                DateTime date = anEvent.Date;
                if (date < DateUtil.Today)
                    lineItem.DefaultCellStyle.ForeColor = Color.Gray;
                else
                    lineItem.DefaultCellStyle.ForeColor = Color.Black;

                // apply a yellow to today line
                if (date == DateUtil.Today)
                    lineItem.DefaultCellStyle.BackColor = Color.Yellow;
                else
                    // apply a light yellow to lines marked as TOCHECK
                    if (anEvent.IsToCheck)
                    lineItem.DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 200);
                else
                    lineItem.DefaultCellStyle.BackColor = Color.White;
            }
            #endregion
            else if (colName == "IncExp")
            {
                // color incomes and expenses
                if (anEvent is CFBalanceAdjuster)
                {
                    // Adjusters are brown in this column whatever their direction.
                    e.CellStyle.ForeColor = Color.Brown;
                }
                else
                {
                    // A direction that is neither Expense nor Income keeps the default colour.
                    CFDirection dir = anEvent.Direction;
                    if (dir == CFDirection.Expense)
                        e.CellStyle.ForeColor = Color.Red;
                    else if (dir == CFDirection.Income)
                        e.CellStyle.ForeColor = Color.DarkGreen;
                }
            }
            else if (colName == "Amount" || colName == "AmountDouble")
            {
                // There is no adjuster check here, so adjusters are coloured the same way.
                // Anything that is not an Expense is shown green.
                if (anEvent.Direction == CFDirection.Expense)
                    e.CellStyle.ForeColor = Color.Red;
                else
                    e.CellStyle.ForeColor = Color.DarkGreen;
            }
            else if (colName == "Balance" || colName == "BalanceDouble")
            {
                // Zero or negative balances are red even on the current-balance row; lime is used
                // only when the current balance is positive.
                if (anEvent.Balance <= 0)
                {
                    e.CellStyle.BackColor = Color.Red;
                    e.CellStyle.ForeColor = Color.White;
                }
                else if (anEvent == m_ActiveAccount.CurrentBalanceEvent)
                {
                    e.CellStyle.BackColor = Color.Lime;
                    e.CellStyle.ForeColor = Color.Black;
                }

                // Both fonts come from the first balance cell formatted and are reused afterwards,
                // so later cells are assumed to share that base font.
                if (m_GridBoldFont == null)
                {
                    m_GridRegularFont = e.CellStyle.Font;
                    m_GridBoldFont = new Font(e.CellStyle.Font, FontStyle.Bold);
                }
                if (anEvent == m_ActiveAccount.CurrentBalanceEvent)
                    e.CellStyle.Font = m_GridBoldFont;
                else
                    e.CellStyle.Font = m_GridRegularFont;
            }
            else if (colName == "Recurrent")
            {
                // The bound value is the event's CFRecurrent; it is replaced by an icon for
                // display only.
                CFRecurrent rec = e.Value as CFRecurrent;
                if (rec == null)
                {
                    // event
                    e.Value = imageList1.Images["Empty.bmp"];
                    // Cleared explicitly, because grid cells are repainted and could otherwise
                    // keep an old tooltip.
                    cell.ToolTipText = "";
                }
                else
                {
                    // recurrent
                    e.Value = imageList1.Images["Recurrent.bmp"];
                    cell.ToolTipText = CultResources.STR_RecurrentLinkToolTip;
                }
            }
        }

        // -------------------------------------------------------------------
        // Delete events (Grid forces deletion and tell it has to be deleted if I do not cancel delete)

        // when a row is deleted
        private void EventsGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid's own row removal is always cancelled below; the event is removed only
            // through the account, and only if the user confirms.
            CFEvent anEvent = (CFEvent)e.Row.DataBoundItem;

            // mono-line event
            confirmAndDeleteEvent(anEvent);

            // I have delete it so cancel user delete
            e.Cancel = true;
        }

        // when the Delete key is pressed on the grid
        private void EventsGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Current is null on an empty grid, so nothing happens then; adjusters pass the test
            // and are deleted like events.
            if (e.KeyCode == Keys.Delete && EventsBindingSource.Current is CFEvent)
                confirmAndDeleteEvent((CFEvent)EventsBindingSource.Current);
        }

        // ask for confirmation, then delete the event
        private void confirmAndDeleteEvent(CFEvent anEvent)
        {
            // The box shows OK and Cancel, so OK is the answer that leads to deletion.
            DialogResult answer = MessageBox.Show(CultResources.STR_DeleteSelEventQn,
                        CultResources.STR_Confirm,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question);

            if (answer == DialogResult.Yes ||
                answer == DialogResult.OK)
            {
                // delete event
                m_ActiveAccount.RemoveEvent(anEvent, true, false);
            }
        }
        #endregion

        // -------------------------------------------------------------------
        // DataGridView ContextMenu events

        // When right-click on a row, select the row
        private void EventsGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex is -1 for the column header; the menu is then disabled so it does not act
            // on a stale selection.
            if (e.RowIndex >= 0)
            {
                // Moving CurrentCell makes EventsBindingSource.Current follow the clicked row
                // before the context menu opens; this happens for any mouse button.
                EventsGrid.CurrentCell = EventsGrid.Rows[e.RowIndex].Cells[0];	// on curRow
                enableContextMenu();
            }
            else
            {
                EventsGridContextMenu.Enabled = false;  // because eg on column header
            }
        }

        // customize the context menu before it appears
        private void enableContextMenu()
        {
            EventsGridContextMenu.Enabled = true;
            // Rows are reached here only with RowIndex >= 0, so a bound CFEvent is expected.
            CFEvent anEvent = EventsBindingSource.Current as CFEvent;

            // enable/disable "recurrent edit"
            if (anEvent.Recurrent == null)
            {
                MenuItemRecurrentEdit.Enabled = false;  // disable
            }
            else
            {
                MenuItemRecurrentEdit.Enabled = true;   // enable
            }

            // enable/disable "move event"
            MenuItemMoveDown.Enabled = m_ActiveAccount.CanMoveEventForward(anEvent);
            // Forward in the list is down in the grid, so CanMoveEventForward governs Move Down
            // and CanMoveEventBackward governs Move Up.
            MenuItemMoveUp.Enabled = m_ActiveAccount.CanMoveEventBackward(anEvent);

            // a balance adjuster cannot be copied
            MenuItemCreateACopy.Enabled = !(anEvent is CFBalanceAdjuster);
        }

        // ----------------------------------------------------
        // MENU ITEM EVENTS

        private void MenuItemEventEdit_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows, which makes these menu handlers do
            // nothing.
            if (EventsGrid.CurrentRow != null)
            {
                callEditEventDialog();
            }
        }

        // edit the recurrent of the selected event
        private void MenuItemRecurrentEdit_Click(object sender, EventArgs e)
        {
            if (EventsGrid.CurrentRow != null)
            {
                // The menu item is disabled when there is no link, but the null test still guards
                // direct calls.
                CFRecurrent rec = (EventsBindingSource.Current as CFEvent).Recurrent;
                if (rec != null)
                    m_TabRecurrentForm.CallEditRecurrentDialog(rec);
            }
        }

        private void MenuItemMoveUp_Click(object sender, EventArgs e)
        {
            if (EventsGrid.CurrentRow != null)
            {
                // get the current event, and move it
                CFEvent anEvent = EventsBindingSource.Current as CFEvent;
                // The returned index is used as a grid row index, so it is expected to be a
                // position in FilteredEvents.
                int newIndex = m_ActiveAccount.MoveEventBackward(anEvent);

                // set selected
                EventsGrid.Rows[newIndex].Selected = true;
            }
        }

        private void MenuItemMoveDown_Click(object sender, EventArgs e)
        {
            if (EventsGrid.CurrentRow != null)
            {
                // get the current event, and move it
                CFEvent anEvent = EventsBindingSource.Current as CFEvent;
                // Same as Move Up, but in the other direction; enableContextMenu disables the item
                // when the account says the move is not possible.
                int newIndex = m_ActiveAccount.MoveEventForward(anEvent);

                // set selected
                EventsGrid.Rows[newIndex].Selected = true;
            }
        }

        private void MenuItemEventDelete_Click(object sender, EventArgs e)
        {
            if (EventsGrid.CurrentRow != null)
            {
                // get the current event, and delete it
                CFEvent anEvent = EventsBindingSource.Current as CFEvent;
                // The same confirmation path as the Delete key and the grid's own delete.
                confirmAndDeleteEvent(anEvent);
            }
        }

        // Copy the currently selected event entries into the form for the
        // user to edit and add
        private void MenuItemCreateACopy_Click(object sender, EventArgs e)
        {
            if (EventsGrid.CurrentRow != null)
            {
                // get the current event, and copy it
                CFEvent anEvent = EventsBindingSource.Current as CFEvent;
                // Reuses the add dialog, with the selected event as the template; adjusters cannot
                // reach here because enableContextMenu disables this item for them.
                CallAddEventDialog(anEvent);
            }
        }
    }
}
