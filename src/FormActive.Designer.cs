namespace K3QGPTool
{
    partial class FormActive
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

        private void InitializeComponent()
        {
            this.linklblBuy = new System.Windows.Forms.LinkLabel();
            this.tbSoftCode = new System.Windows.Forms.TextBox();
            this.labelEx3 = new System.Windows.Forms.Label();
            this.labelEx2 = new System.Windows.Forms.Label();
            this.buttonExClose = new System.Windows.Forms.Button();
            this.buttonExActive = new System.Windows.Forms.Button();
            this.tbActiveCode = new System.Windows.Forms.TextBox();
            this.labelEx1 = new System.Windows.Forms.Label();
            this.labelEx4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // linklblBuy
            // 
            this.linklblBuy.AutoSize = true;
            this.linklblBuy.Location = new System.Drawing.Point(109, 103);
            this.linklblBuy.Name = "linklblBuy";
            this.linklblBuy.Size = new System.Drawing.Size(89, 12);
            this.linklblBuy.TabIndex = 5;
            this.linklblBuy.TabStop = true;
            this.linklblBuy.Text = "点击立即购买！";
            this.linklblBuy.Visible = false;
            this.linklblBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblBuy_LinkClicked);
            // 
            // tbSoftCode
            // 
            this.tbSoftCode.BackColor = System.Drawing.Color.White;
            this.tbSoftCode.Location = new System.Drawing.Point(167, 20);
            this.tbSoftCode.Name = "tbSoftCode";
            this.tbSoftCode.Size = new System.Drawing.Size(175, 21);
            this.tbSoftCode.TabIndex = 7;
            // 
            // labelEx3
            // 
            this.labelEx3.Location = new System.Drawing.Point(31, 25);
            this.labelEx3.Name = "labelEx3";
            this.labelEx3.Size = new System.Drawing.Size(134, 32);
            this.labelEx3.TabIndex = 6;
            this.labelEx3.Text = "请输入K/3软件特征码：";
            // 
            // labelEx2
            // 
            this.labelEx2.Location = new System.Drawing.Point(31, 103);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(100, 32);
            this.labelEx2.TabIndex = 4;
            this.labelEx2.Text = "没有激活码？";
            this.labelEx2.Visible = false;
            // 
            // buttonExClose
            // 
            this.buttonExClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonExClose.Location = new System.Drawing.Point(466, 98);
            this.buttonExClose.Name = "buttonExClose";
            this.buttonExClose.Size = new System.Drawing.Size(75, 23);
            this.buttonExClose.TabIndex = 3;
            this.buttonExClose.Text = "关闭";
            this.buttonExClose.UseVisualStyleBackColor = true;
            this.buttonExClose.Click += new System.EventHandler(this.buttonEx2_Click);
            // 
            // buttonExActive
            // 
            this.buttonExActive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonExActive.Location = new System.Drawing.Point(363, 98);
            this.buttonExActive.Name = "buttonExActive";
            this.buttonExActive.Size = new System.Drawing.Size(75, 23);
            this.buttonExActive.TabIndex = 2;
            this.buttonExActive.Text = "激活";
            this.buttonExActive.UseVisualStyleBackColor = true;
            this.buttonExActive.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // tbActiveCode
            // 
            this.tbActiveCode.BackColor = System.Drawing.Color.White;
            this.tbActiveCode.Location = new System.Drawing.Point(167, 71);
            this.tbActiveCode.Name = "tbActiveCode";
            this.tbActiveCode.Size = new System.Drawing.Size(271, 21);
            this.tbActiveCode.TabIndex = 1;
            // 
            // labelEx1
            // 
            this.labelEx1.Location = new System.Drawing.Point(31, 71);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(126, 32);
            this.labelEx1.TabIndex = 0;
            this.labelEx1.Text = "请输入激活码：";
            // 
            // labelEx4
            // 
            this.labelEx4.Location = new System.Drawing.Point(31, 43);
            this.labelEx4.Name = "labelEx4";
            this.labelEx4.Size = new System.Drawing.Size(323, 32);
            this.labelEx4.TabIndex = 8;
            this.labelEx4.Text = "（可在K/3主界面中【帮助】菜单下【关于】界面中找到）";
            // 
            // FormActive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(553, 149);
            this.Controls.Add(this.tbActiveCode);
            this.Controls.Add(this.labelEx1);
            this.Controls.Add(this.labelEx4);
            this.Controls.Add(this.tbSoftCode);
            this.Controls.Add(this.labelEx3);
            this.Controls.Add(this.linklblBuy);
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.buttonExClose);
            this.Controls.Add(this.buttonExActive);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActive";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormActive";
            this.Load += new System.EventHandler(this.FormActive_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelEx1;
        private System.Windows.Forms.TextBox tbActiveCode;
        private System.Windows.Forms.Button buttonExActive;
        private System.Windows.Forms.Button buttonExClose;
        private System.Windows.Forms.Label labelEx2;
        private System.Windows.Forms.LinkLabel linklblBuy;
        private System.Windows.Forms.Label labelEx3;
        private System.Windows.Forms.TextBox tbSoftCode;
        private System.Windows.Forms.Label labelEx4;
    }
}
