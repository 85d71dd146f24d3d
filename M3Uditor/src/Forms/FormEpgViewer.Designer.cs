using System.Windows.Forms;

namespace M3_Uditor.Forms
{
    partial class FormEpgViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The loading animation holds on to the form until it is stopped.
            if (disposing)
            {
                System.Drawing.ImageAnimator.StopAnimate(_loadingCircle, FrameChanged);
            }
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
            this.buttonClose = new System.Windows.Forms.Button();
            this.mComboBoxDates = new M3Controls.MComboBox();
            this.labelEpgDate = new System.Windows.Forms.Label();
            this.headerText1 = new M3Controls.HeaderText();
            this.panelListings = new System.Windows.Forms.Panel();
            this.vScrollBarPanel = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(464, 553);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 29);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // mComboBoxDates
            // 
            this.mComboBoxDates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mComboBoxDates.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mComboBoxDates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxDates.FormattingEnabled = true;
            this.mComboBoxDates.ItemHeight = 18;
            this.mComboBoxDates.Location = new System.Drawing.Point(78, 85);
            this.mComboBoxDates.Name = "mComboBoxDates";
            this.mComboBoxDates.Size = new System.Drawing.Size(461, 24);
            this.mComboBoxDates.TabIndex = 3;
            this.mComboBoxDates.TextAlign = System.Drawing.StringAlignment.Center;
            this.mComboBoxDates.TextYOffset = 0;
            this.mComboBoxDates.Visible = false;
            this.mComboBoxDates.SelectedIndexChanged += new System.EventHandler(this.mComboBoxDates_SelectedIndexChanged);
            // 
            // labelEpgDate
            // 
            this.labelEpgDate.AutoSize = true;
            this.labelEpgDate.Location = new System.Drawing.Point(9, 89);
            this.labelEpgDate.Name = "labelEpgDate";
            this.labelEpgDate.Size = new System.Drawing.Size(64, 15);
            this.labelEpgDate.TabIndex = 4;
            this.labelEpgDate.Text = "EPG Date:";
            this.labelEpgDate.Visible = false;
            // 
            // headerText1
            // 
            this.headerText1.Animate = false;
            this.headerText1.BottomLineHeight = 1;
            this.headerText1.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerText1.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerText1.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.headerText1.GradientColor = System.Drawing.Color.RoyalBlue;
            this.headerText1.Location = new System.Drawing.Point(0, 0);
            this.headerText1.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.headerText1.Name = "headerText1";
            this.headerText1.Size = new System.Drawing.Size(544, 79);
            this.headerText1.TabIndex = 5;
            this.headerText1.Text = "Epg for {0}";
            // 
            // panelListings
            // 
            this.panelListings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelListings.AutoScroll = true;
            this.panelListings.Location = new System.Drawing.Point(12, 115);
            this.panelListings.Name = "panelListings";
            this.panelListings.Size = new System.Drawing.Size(505, 432);
            this.panelListings.TabIndex = 6;
            this.panelListings.Visible = false;
            this.panelListings.Paint += new System.Windows.Forms.PaintEventHandler(this.panelListings_Paint);
            this.panelListings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelListings_MouseMove);
            // 
            // vScrollBarPanel
            // 
            this.vScrollBarPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBarPanel.Location = new System.Drawing.Point(522, 115);
            this.vScrollBarPanel.Name = "vScrollBarPanel";
            this.vScrollBarPanel.Size = new System.Drawing.Size(17, 432);
            this.vScrollBarPanel.TabIndex = 7;
            this.vScrollBarPanel.Visible = false;
            this.vScrollBarPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarPanel_Scroll);
            // 
            // FormEpgViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(544, 590);
            this.Controls.Add(this.vScrollBarPanel);
            this.Controls.Add(this.panelListings);
            this.Controls.Add(this.headerText1);
            this.Controls.Add(this.labelEpgDate);
            this.Controls.Add(this.mComboBoxDates);
            this.Controls.Add(this.buttonClose);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 629);
            this.Name = "FormEpgViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "M3-Uditor";
            this.Load += new System.EventHandler(this.FormEpgViewer_Load);
            this.Shown += new System.EventHandler(this.FormEpgViewer_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormEpgViewer_Paint);
            this.Resize += new System.EventHandler(this.FormEpgViewer_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Button buttonClose;
        private M3Controls.MComboBox mComboBoxDates;
        private Label labelEpgDate;
        private M3Controls.HeaderText headerText1;
        private Panel panelListings;
        private VScrollBar vScrollBarPanel;
    }
}
