namespace M3_Uditor.Forms
{
    partial class FormStartXtreamImport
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
            this.headerText1 = new M3Controls.HeaderText();
            this.multiInfoPanel1 = new M3Controls.InfoPanels.MultiInfoPanel();
            this.SuspendLayout();
            // 
            // headerText1
            // 
            this.headerText1.Animate = true;
            this.headerText1.BottomLineHeight = 1;
            this.headerText1.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerText1.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerText1.ForeColor = System.Drawing.Color.White;
            this.headerText1.GradientColor = System.Drawing.Color.RoyalBlue;
            this.headerText1.Location = new System.Drawing.Point(0, 0);
            this.headerText1.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.headerText1.Name = "headerText1";
            this.headerText1.Size = new System.Drawing.Size(522, 79);
            this.headerText1.TabIndex = 5;
            this.headerText1.TabStop = false;
            this.headerText1.Text = "Importing";
            // 
            // multiInfoPanel1
            // 
            this.multiInfoPanel1.BoundsTextLeft = new System.Drawing.Rectangle(69, 5, 142, 19);
            this.multiInfoPanel1.BoundsTextRight = new System.Drawing.Rectangle(512, 5, 0, 0);
            this.multiInfoPanel1.ClickedColor = System.Drawing.Color.Empty;
            this.multiInfoPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiInfoPanel1.DrawBorder = false;
            this.multiInfoPanel1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.multiInfoPanel1.HoverColor = System.Drawing.Color.Empty;
            this.multiInfoPanel1.Image = global::M3_Uditor.Properties.Resources.About;
            this.multiInfoPanel1.ImageSize = 64;
            this.multiInfoPanel1.Location = new System.Drawing.Point(0, 79);
            this.multiInfoPanel1.Maximum = 100;
            this.multiInfoPanel1.Name = "multiInfoPanel1";
            this.multiInfoPanel1.ProgressValue = 0;
            this.multiInfoPanel1.ProgressVisible = true;
            this.multiInfoPanel1.Size = new System.Drawing.Size(522, 74);
            this.multiInfoPanel1.TabIndex = 6;
            this.multiInfoPanel1.Text = "dsdsd";
            this.multiInfoPanel1.TextBottom = "";
            this.multiInfoPanel1.TextLeft = "Establish connection...";
            this.multiInfoPanel1.TextRight = "";
            this.multiInfoPanel1.Truncate = false;
            // 
            // FormStartXtreamImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 153);
            this.Controls.Add(this.multiInfoPanel1);
            this.Controls.Add(this.headerText1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStartXtreamImport";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "M3-Uditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormStartXtreamImport_FormClosing);
            this.Shown += new System.EventHandler(this.FormStartXtreamImport_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private M3Controls.HeaderText headerText1;
        private M3Controls.InfoPanels.MultiInfoPanel multiInfoPanel1;
    }
}
