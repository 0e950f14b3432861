/*
 * Edits a cash-flow event filter through a panel of controls: an on/off switch, a date range whose
 * open ends are stored as DateUtil.EmptyDate, a minimum amount, an adjuster switch and two
 * checkbox trees of income and expense event types. Assigning Filter pushes the filter's values
 * into the controls through filter2form, with m_InitingForm raised so the change handlers do not
 * write them back. After that, each control's change handler writes straight into the same
 * CFEventFilter object. The trees also follow the filter's type list and each type's renames
 * through subscribed handlers, which are moved when a different filter is assigned. Collapsing is
 * tracked separately and announced through OnCollapsedChange.
 */
using System;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	public class FilterForm : Form
	{
		public delegate void SimpleHandler();

		private CFEventFilter m_Filter;

		/// <summary>
		/// Starts collapsed; the Collapsed setter only reacts to a real change, so the first expand
		/// is what notifies listeners.
		/// </summary>
		private bool m_Collapsed = true;

		[NonSerialized()] private SimpleHandler m_OnCollapsedChange;

		/// <summary>
		/// True only while filter2form copies the filter into the controls; handlers that check it
		/// return early so loading does not edit the filter.
		/// </summary>
		private bool m_InitingForm = false;

		private Panel panel1;
		private Button ShowButton;
		private CheckBox FilterOnCheckBox;
		private Label label1;
		private DateTimePicker FromDTPicker;
		private Label label2;
		private DateTimePicker ToDTPicker;
		private TextBox MinAmountBox;
		private Label label3;
		private CheckBox ToFarthestDateCB;
		private CheckBox FromOldestDateCB;
		public GroupBox FieldsGroup;
		private ImageList imageList1;
		private CheckBox AdjusterCB;
		private TreeView IncomesTree;
		private TreeView ExpensesTree;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FilterForm()
		{
			InitializeComponent();			
		}

		/// <summary>
		/// Needed in order to be able to layer other controls over the filter.
		/// </summary>
		public void DisplayOn(Control i_ParentControl)
		{			
			// panel1 holds every visible control of this form, so reparenting it moves the whole
			// filter UI into i_ParentControl.
			panel1.Parent = i_ParentControl;
		}

		public CFEventFilter Filter
		{
			get { return m_Filter; }
			set	
			{
				// Reassigning the same filter does nothing, so the controls are not reloaded and
				// handlers are not added twice.
				if (m_Filter == value) return;
				// The trees no longer follow the old filter's type list.
				if (m_Filter != null)
				{
					m_Filter.EventTypeList.OnAddEventType -= new CFEventTypeList.EventTypeListHandler(EventTypeList_OnAddEventType);
					m_Filter.EventTypeList.OnDeleteEventType -= new CFEventTypeList.EventTypeListHandler(EventTypeList_OnDeleteEventType);
				}
				m_Filter = value;
				filter2form(); 
			}
		}

		public void InitFromAccount(CFAccount acc)
		{
			// acc.Filter must not be null, since m_Filter is read right after.
			Filter = acc.Filter;
			if (m_Filter.From == DateUtil.EmptyDate)
				FromDTPicker.Value = acc.EarliestEvent.Date;
			if (m_Filter.To == DateUtil.EmptyDate)
				ToDTPicker.Value = acc.LatestEvent.Date;
		}

		public event SimpleHandler OnCollapsedChange
		{
			add { m_OnCollapsedChange = (SimpleHandler)Delegate.Combine(m_OnCollapsedChange, value); }
			remove { m_OnCollapsedChange = (SimpleHandler)Delegate.Remove(m_OnCollapsedChange, value); }
		}

		public bool Collapsed
		{
			get 
			{ 
				return m_Collapsed; 
			}
			set	
			{
				if (m_Collapsed != value)
				{
					if (value == true)
					{
						// Image 1 is the plus bullet shown while collapsed, image 0 the minus
						// bullet.
						ShowButton.ImageIndex = 1;
					}
					else
					{
						ShowButton.ImageIndex = 0;
					}
					m_Collapsed = value;
					// Fires only when the value actually changes, after m_Collapsed is updated, so
					// listeners read the new state.
					if (m_OnCollapsedChange != null) m_OnCollapsedChange();
				}

			}
		}
        
		private TreeView getTree(CFDirection i_dir)
		{
			// Any direction other than Income maps to the expenses tree.
			if (i_dir == CFDirection.Income)
				return IncomesTree;
			else
				return ExpensesTree;
		}

		private void initTrees()
		{												  
            initTree(CFDirection.Income);
			initTree(CFDirection.Expense);

			m_Filter.EventTypeList.OnAddEventType += new CFEventTypeList.EventTypeListHandler(EventTypeList_OnAddEventType);
			m_Filter.EventTypeList.OnDeleteEventType += new CFEventTypeList.EventTypeListHandler(EventTypeList_OnDeleteEventType);
		}

		private void EventTypeList_OnAddEventType(CFDirection i_dir, CFEventType i_etype)
		{
			// Each tree has one designer-made root at Nodes[0]; type nodes sit directly under it,
			// keyed by type name and tagged with the CFEventType.
			TreeNode root = getTree(i_dir).Nodes[0];
			TreeNode node = addEventTypeNode(root, i_etype);
			// This runs outside m_InitingForm, so checking the new node raises AfterCheck and adds
			// the type to the filter when its direction is included.
			node.Checked = root.Checked;
		}

		private void EventTypeList_OnDeleteEventType(CFDirection i_dir, CFEventType i_etype)
		{
			TreeNode root = getTree(i_dir).Nodes[0];
			// The Tag check ensures a node is removed only for the very type object it was built
			// for, not a different type with the same name.
			if (root.Nodes.ContainsKey(i_etype.Name) && (CFEventType)root.Nodes[i_etype.Name].Tag == i_etype)
				root.Nodes.RemoveByKey(i_etype.Name);
		}

		private void initTree(CFDirection i_dir)
		{
			TreeView tree = getTree(i_dir);
			TreeNode root = tree.Nodes[0];
			// Type nodes are rebuilt from scratch, so calling this again does not duplicate them.
			root.Nodes.Clear();

			tree.BeginUpdate();
			foreach(CFEventType etype in m_Filter.EventTypeList.EventTypes(i_dir))
			{
				addEventTypeNode(root, etype);
			}
			tree.ExpandAll();
			tree.EndUpdate();

			// The root's check state comes from the filter, and updateTypesTree then sets the
			// children to match it.
			root.Checked = m_Filter.GetInclude(i_dir);

			updateTypesTree(i_dir);
		}

		private TreeNode addEventTypeNode(TreeNode root, CFEventType etype)
		{
			TreeNode node = root.Nodes.Add(etype.Name, etype.Name);
			node.Tag = etype;
			// Removed first, so a type whose node is made again keeps one handler.
			etype.EventTypeChanged -= new CFEventType.EventTypeChangedHandler(etype_EventTypeChanged);
			etype.EventTypeChanged += new CFEventType.EventTypeChangedHandler(etype_EventTypeChanged);
			return node;
		}

		private void etype_EventTypeChanged(string i_oldName, CFEventType i_etype)
		{
			TreeNode etypeNode = null;

			TreeNode root = ExpensesTree.Nodes[0];
			// The old name is the node's key; expenses are searched first and incomes only when no
			// matching node is found there.
			if (root.Nodes.ContainsKey(i_oldName) && (CFEventType)root.Nodes[i_oldName].Tag == i_etype)
					etypeNode = root.Nodes[i_oldName];
			else
			{
				root = IncomesTree.Nodes[0];
				if (root.Nodes.ContainsKey(i_oldName) && (CFEventType)root.Nodes[i_oldName].Tag == i_etype)
					etypeNode = root.Nodes[i_oldName];
			}

			if (etypeNode != null)
			{
				// The node is removed and reinserted at its former index so its list position is
				// kept while its key and text take the new name.
				int index = root.Nodes.IndexOf(etypeNode);
				root.Nodes.Remove(etypeNode);
				etypeNode.Name = i_etype.Name;
				etypeNode.Text = i_etype.Name;
				root.Nodes.Insert(index, etypeNode);
			}

		}

		private void updateTypesTree(CFDirection i_dir)
		{
			TreeView tree = getTree(i_dir);
			TreeNode root = tree.Nodes[0];

			if (root.Checked)
			{
				// Only names present both in the selection and in the tree get checked, and nodes
				// in this branch are never unchecked, so unselected nodes keep their state.
				foreach (string typeName in m_Filter.SelEventTypes(i_dir).Keys)
				{
					if (root.Nodes.ContainsKey(typeName))
						root.Nodes[typeName].Checked = true;
				}
			}
			else
			{
				// Outside filter2form each change raises AfterCheck, which removes that type from
				// the filter.
				foreach (TreeNode node in root.Nodes)
				{
					node.Checked = false;
				}
			}
		}

		private void filter2form()
		{
			m_InitingForm = true;
			// The finally block lowers m_InitingForm even if loading throws, so later edits still
			// reach the filter.
			try
			{
				FilterOnCheckBox.Checked = m_Filter.IsOn;
				FromOldestDateCB.Checked = (m_Filter.From == DateUtil.EmptyDate);
				FromDTPicker.Enabled = !FromOldestDateCB.Checked;
				// A picker is only set for a fixed bound; with an open bound it keeps whatever
				// date it showed before.
				if (m_Filter.From != DateUtil.EmptyDate) FromDTPicker.Value = m_Filter.From ;
				ToFarthestDateCB.Checked = (m_Filter.To == DateUtil.EmptyDate);
				ToDTPicker.Enabled = !ToFarthestDateCB.Checked;
				if (m_Filter.To != DateUtil.EmptyDate) ToDTPicker.Value = m_Filter.To;
				MinAmountBox.Text = m_Filter.MinAmount.ToString();
				AdjusterCB.Checked = m_Filter.IncludeAdjusters;

				initTrees();			
			}
			finally 
			{
				m_InitingForm = false;
			}
		}

		private void FilterOnCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// This handler has no m_InitingForm check, so during loading it writes IsOn back
			// unchanged while syncing the group and the collapsed state.
			FieldsGroup.Enabled = FilterOnCheckBox.Checked;
			m_Filter.IsOn = FilterOnCheckBox.Checked;
			if (m_Filter.IsOn && Collapsed) Collapsed = false;
			else
				if (!m_Filter.IsOn && !Collapsed) Collapsed = true;
		}

		private void MinAmountBox_TextChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			int start = MinAmountBox.SelectionStart;
			// Setting Text moves the caret to the start, hence the saved position; e.g. "12a" with
			// the caret at 3 becomes "12" and the caret is put back at 2.
			MinAmountBox.Text = EventFormBase.RemoveNonDigits(MinAmountBox.Text);
			if (MinAmountBox.SelectionStart == 0 && start > 0) MinAmountBox.SelectionStart = start-1;
			// Empty text counts as 0, a digit string past 2147483647 as the largest minimum.
			int minAmount;
			if (MinAmountBox.Text == "") m_Filter.MinAmount = 0; 
			else m_Filter.MinAmount = int.TryParse(MinAmountBox.Text, out minAmount) ? minAmount : int.MaxValue;
		}

		private void FromOldestDateCB_CheckedChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			FromDTPicker.Enabled = !FromOldestDateCB.Checked;
			// A checked box stores the open bound EmptyDate; unchecking takes the picker's current
			// date as the bound.
			if (FromOldestDateCB.Checked) m_Filter.From = DateUtil.EmptyDate;
			else m_Filter.From = FromDTPicker.Value;
		}

		private void ToFarthestDateCB_CheckedChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			ToDTPicker.Enabled = !ToFarthestDateCB.Checked;
			if (ToFarthestDateCB.Checked) m_Filter.To = DateUtil.EmptyDate;
			else m_Filter.To = ToDTPicker.Value;
		}

		private void FromDTPicker_ValueChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			// Picker moves only count while the bound is fixed.
			if (!FromOldestDateCB.Checked) m_Filter.From = FromDTPicker.Value;
		}

		private void ToDTPicker_ValueChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			if (!ToFarthestDateCB.Checked) m_Filter.To = ToDTPicker.Value;
		}



		private void ShowButton_Click(object sender, EventArgs e)
		{
			Collapsed = !Collapsed;
		}

		private void AdjusterCB_CheckedChanged(object sender, EventArgs e)
		{
			if (m_InitingForm) return;
			m_Filter.IncludeAdjusters = AdjusterCB.Checked;
		}

		private void tree_AfterCheck(CFDirection i_dir, TreeViewEventArgs e)
		{
			TreeView tree = getTree(i_dir);
			
			TreeNode node = e.Node;
			TreeNode root = tree.Nodes[0];

			if (node == root) // Root node (i.e Incomes, Expenses)
			{
				// Checking a direction that has no selected types first selects them all, so a
				// checked root never includes an empty set.
				if (root.Checked && m_Filter.SelEventTypes(i_dir).Count == 0)
					m_Filter.AddAllEventTypes(i_dir);
				m_Filter.SetInclude(i_dir, root.Checked);
				if (!root.Checked) m_Filter.SelEventTypes(i_dir).Clear();
				updateTypesTree(i_dir);
			}
			else
			{
				if (node.Checked)
				{
					m_Filter.AddEventType(i_dir, (CFEventType)node.Tag);
					// Checking one type under an unchecked root checks the root, which re-enters
					// here with node == root; the selection now has one entry, so not all types
					// are added, SetInclude turns the direction on, and the selected node stays
					// checked.
					if (!root.Checked) root.Checked = true;
				}
                else
				{
					// Types are removed by node text, which etype_EventTypeChanged keeps equal to
					// the type's name.
					m_Filter.RemoveEventType(i_dir, node.Text);
				}
			}
		}

		private void IncomesTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (m_InitingForm) return;
			tree_AfterCheck(CFDirection.Income, e);
		}

		private void ExpensesTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (m_InitingForm) return;
			tree_AfterCheck(CFDirection.Expense, e);
		}

		#region IncExpTree to avoid expanding/collpsing nodes when doubleclicking text
		private void IncExpTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			// Cancelling every collapse keeps both trees fully expanded, including after a double
			// click.
			e.Cancel = true;
		}

		private void IncExpTree_DoubleClick(object sender, EventArgs e)
		{
		}

		private void IncExpTree_MouseDoubleClick(object sender, MouseEventArgs e)
		{
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
			panel1 = new System.Windows.Forms.Panel();
			ShowButton = new System.Windows.Forms.Button();
			imageList1 = new System.Windows.Forms.ImageList(components);
			FilterOnCheckBox = new System.Windows.Forms.CheckBox();
			FieldsGroup = new System.Windows.Forms.GroupBox();
			ExpensesTree = new System.Windows.Forms.TreeView();
			IncomesTree = new System.Windows.Forms.TreeView();
			ToDTPicker = new System.Windows.Forms.DateTimePicker();
			AdjusterCB = new System.Windows.Forms.CheckBox();
			ToFarthestDateCB = new System.Windows.Forms.CheckBox();
			FromOldestDateCB = new System.Windows.Forms.CheckBox();
			MinAmountBox = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			FromDTPicker = new System.Windows.Forms.DateTimePicker();
			panel1.SuspendLayout();
			FieldsGroup.SuspendLayout();
			SuspendLayout();
			// 
			// panel1
			// 
			panel1.Controls.Add(ShowButton);
			panel1.Controls.Add(FilterOnCheckBox);
			panel1.Controls.Add(FieldsGroup);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// ShowButton
			// 
			resources.ApplyResources(ShowButton, "ShowButton");
			ShowButton.FlatAppearance.BorderSize = 0;
			ShowButton.ImageList = imageList1;
			ShowButton.Name = "ShowButton";
			ShowButton.UseVisualStyleBackColor = true;
			ShowButton.Click += new System.EventHandler(this.ShowButton_Click);
			// 
			// imageList1
			// 
			imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			imageList1.TransparentColor = System.Drawing.Color.Transparent;
			imageList1.Images.SetKeyName(0, "bullet_toggle_minus_16.png");
			imageList1.Images.SetKeyName(1, "bullet_toggle_plus_16.png");
			// 
			// FilterOnCheckBox
			// 
			resources.ApplyResources(FilterOnCheckBox, "FilterOnCheckBox");
			FilterOnCheckBox.Name = "FilterOnCheckBox";
			FilterOnCheckBox.UseVisualStyleBackColor = true;
			FilterOnCheckBox.CheckedChanged += new System.EventHandler(this.FilterOnCheckBox_CheckedChanged);
			// 
			// FieldsGroup
			// 
			resources.ApplyResources(FieldsGroup, "FieldsGroup");
			FieldsGroup.Controls.Add(ExpensesTree);
			FieldsGroup.Controls.Add(IncomesTree);
			FieldsGroup.Controls.Add(ToDTPicker);
			FieldsGroup.Controls.Add(AdjusterCB);
			FieldsGroup.Controls.Add(ToFarthestDateCB);
			FieldsGroup.Controls.Add(FromOldestDateCB);
			FieldsGroup.Controls.Add(MinAmountBox);
			FieldsGroup.Controls.Add(label3);
			FieldsGroup.Controls.Add(label2);
			FieldsGroup.Controls.Add(label1);
			FieldsGroup.Controls.Add(FromDTPicker);
			FieldsGroup.Name = "FieldsGroup";
			FieldsGroup.TabStop = false;
			// 
			// ExpensesTree
			// 
			ExpensesTree.CheckBoxes = true;
			resources.ApplyResources(ExpensesTree, "ExpensesTree");
			ExpensesTree.Name = "ExpensesTree";
			ExpensesTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
				((System.Windows.Forms.TreeNode)(resources.GetObject("ExpensesTree.Nodes")))});
			ExpensesTree.ShowNodeToolTips = true;
			ExpensesTree.ShowPlusMinus = false;
			ExpensesTree.ShowRootLines = false;
			ExpensesTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ExpensesTree_AfterCheck);
			ExpensesTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.IncExpTree_BeforeCollapse);
			ExpensesTree.DoubleClick += new System.EventHandler(this.IncExpTree_DoubleClick);
			ExpensesTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.IncExpTree_MouseDoubleClick);
			// 
			// IncomesTree
			// 
			IncomesTree.CheckBoxes = true;
			resources.ApplyResources(IncomesTree, "IncomesTree");
			IncomesTree.Name = "IncomesTree";
			IncomesTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
				((System.Windows.Forms.TreeNode)(resources.GetObject("IncomesTree.Nodes")))});
			IncomesTree.ShowNodeToolTips = true;
			IncomesTree.ShowPlusMinus = false;
			IncomesTree.ShowRootLines = false;
			IncomesTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.IncomesTree_AfterCheck);
			IncomesTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.IncExpTree_BeforeCollapse);
			IncomesTree.DoubleClick += new System.EventHandler(this.IncExpTree_DoubleClick);
			IncomesTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.IncExpTree_MouseDoubleClick);
			// 
			// ToDTPicker
			// 
			resources.ApplyResources(ToDTPicker, "ToDTPicker");
			ToDTPicker.Name = "ToDTPicker";
			ToDTPicker.ValueChanged += new System.EventHandler(this.ToDTPicker_ValueChanged);
			// 
			// AdjusterCB
			// 
			resources.ApplyResources(AdjusterCB, "AdjusterCB");
			AdjusterCB.Checked = true;
			AdjusterCB.CheckState = System.Windows.Forms.CheckState.Checked;
			AdjusterCB.Name = "AdjusterCB";
			AdjusterCB.UseVisualStyleBackColor = true;
			AdjusterCB.CheckedChanged += new System.EventHandler(this.AdjusterCB_CheckedChanged);
			// 
			// ToFarthestDateCB
			// 
			resources.ApplyResources(ToFarthestDateCB, "ToFarthestDateCB");
			ToFarthestDateCB.Checked = true;
			ToFarthestDateCB.CheckState = System.Windows.Forms.CheckState.Checked;
			ToFarthestDateCB.Name = "ToFarthestDateCB";
			ToFarthestDateCB.UseVisualStyleBackColor = true;
			ToFarthestDateCB.CheckedChanged += new System.EventHandler(this.ToFarthestDateCB_CheckedChanged);
			// 
			// FromOldestDateCB
			// 
			resources.ApplyResources(FromOldestDateCB, "FromOldestDateCB");
			FromOldestDateCB.Checked = true;
			FromOldestDateCB.CheckState = System.Windows.Forms.CheckState.Checked;
			FromOldestDateCB.Name = "FromOldestDateCB";
			FromOldestDateCB.UseVisualStyleBackColor = true;
			FromOldestDateCB.CheckedChanged += new System.EventHandler(this.FromOldestDateCB_CheckedChanged);
			// 
			// MinAmountBox
			// 
			resources.ApplyResources(MinAmountBox, "MinAmountBox");
			MinAmountBox.Name = "MinAmountBox";
			MinAmountBox.TextChanged += new System.EventHandler(this.MinAmountBox_TextChanged);
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// FromDTPicker
			// 
			resources.ApplyResources(FromDTPicker, "FromDTPicker");
			FromDTPicker.Name = "FromDTPicker";
			FromDTPicker.ValueChanged += new System.EventHandler(this.FromDTPicker_ValueChanged);
			// 
			// FilterForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(panel1);
			Name = "FilterForm";
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			FieldsGroup.ResumeLayout(false);
			FieldsGroup.PerformLayout();
			ResumeLayout(false);

		}
		#endregion
	}
}
