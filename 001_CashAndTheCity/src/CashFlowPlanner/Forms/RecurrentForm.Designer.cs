namespace CashFlowPlanner.Forms
{
    partial class RecurrentForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrentForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AmountBox = new System.Windows.Forms.TextBox();
            this.FirstDateBox = new System.Windows.Forms.DateTimePicker();
            this.UntilDateBox = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.PeriodBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.OnlyFutureRB = new System.Windows.Forms.RadioButton();
            this.PastAsWellRB = new System.Windows.Forms.RadioButton();
            this.EndOfYearCBox = new System.Windows.Forms.CheckBox();
            this.DetailsBox = new System.Windows.Forms.TextBox();
            this.panelDays = new System.Windows.Forms.Panel();
            this.labelDays = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.OccurUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1.SuspendLayout();
            this.panelDays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OccurUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "Plus.bmp");
            this.imageList1.Images.SetKeyName(1, "Minus.bmp");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AmountBox
            // 
            resources.ApplyResources(this.AmountBox, "AmountBox");
            this.AmountBox.Name = "AmountBox";
            this.AmountBox.TextChanged += new System.EventHandler(this.AmountBox_TextChanged);
            // 
            // FirstDateBox
            // 
            resources.ApplyResources(this.FirstDateBox, "FirstDateBox");
            this.FirstDateBox.Name = "FirstDateBox";
            this.FirstDateBox.ValueChanged += new System.EventHandler(this.FirstDateBox_ValueChanged);
            // 
            // UntilDateBox
            // 
            resources.ApplyResources(this.UntilDateBox, "UntilDateBox");
            this.UntilDateBox.Name = "UntilDateBox";
            this.UntilDateBox.ValueChanged += new System.EventHandler(this.SomeControl_DataChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // PeriodBox
            // 
            this.PeriodBox.FormattingEnabled = true;
            resources.ApplyResources(this.PeriodBox, "PeriodBox");
            this.PeriodBox.Name = "PeriodBox";
            this.PeriodBox.SelectedIndexChanged += new System.EventHandler(this.PeriodBox_DataChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.OnlyFutureRB);
            this.groupBox1.Controls.Add(this.PastAsWellRB);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // OnlyFutureRB
            // 
            resources.ApplyResources(this.OnlyFutureRB, "OnlyFutureRB");
            this.OnlyFutureRB.Checked = true;
            this.OnlyFutureRB.Name = "OnlyFutureRB";
            this.OnlyFutureRB.TabStop = true;
            this.OnlyFutureRB.UseVisualStyleBackColor = true;
            this.OnlyFutureRB.CheckedChanged += new System.EventHandler(this.SomeControl_DataChanged);
            // 
            // PastAsWellRB
            // 
            resources.ApplyResources(this.PastAsWellRB, "PastAsWellRB");
            this.PastAsWellRB.Name = "PastAsWellRB";
            this.PastAsWellRB.UseVisualStyleBackColor = true;
            // 
            // EndOfYearCBox
            // 
            resources.ApplyResources(this.EndOfYearCBox, "EndOfYearCBox");
            this.EndOfYearCBox.Name = "EndOfYearCBox";
            this.EndOfYearCBox.UseVisualStyleBackColor = true;
            this.EndOfYearCBox.CheckedChanged += new System.EventHandler(this.EndOfYearCBox_CheckedChanged);
            // 
            // DetailsBox
            // 
            this.DetailsBox.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.DetailsBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.DetailsBox, "DetailsBox");
            this.DetailsBox.Name = "DetailsBox";
            this.DetailsBox.ReadOnly = true;
            this.DetailsBox.TabStop = false;
            // 
            // panelDays
            // 
            this.panelDays.Controls.Add(this.labelDays);
            resources.ApplyResources(this.panelDays, "panelDays");
            this.panelDays.Name = "panelDays";
            // 
            // labelDays
            // 
            resources.ApplyResources(this.labelDays, "labelDays");
            this.labelDays.Name = "labelDays";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // OccurUpDown
            // 
            resources.ApplyResources(this.OccurUpDown, "OccurUpDown");
            this.OccurUpDown.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.OccurUpDown.Name = "OccurUpDown";
            this.OccurUpDown.ValueChanged += new System.EventHandler(this.OccurUpDown_ValueChanged);
            this.OccurUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OccurUpDown_KeyPress);
            // 
            // RecurrentForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OccurUpDown);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.AmountBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panelDays);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.PeriodBox);
            this.Controls.Add(this.DetailsBox);
            this.Controls.Add(this.EndOfYearCBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.UntilDateBox);
            this.Controls.Add(this.FirstDateBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecurrentForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecurrentForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.RecurrentForm_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelDays.ResumeLayout(false);
            this.panelDays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OccurUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox AmountBox;
        private System.Windows.Forms.DateTimePicker FirstDateBox;
        private System.Windows.Forms.DateTimePicker UntilDateBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox PeriodBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.RadioButton PastAsWellRB;
        public System.Windows.Forms.RadioButton OnlyFutureRB;
        private System.Windows.Forms.CheckBox EndOfYearCBox;
        private System.Windows.Forms.TextBox DetailsBox;
        private System.Windows.Forms.Panel panelDays;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelDays;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown OccurUpDown;
    }
}
