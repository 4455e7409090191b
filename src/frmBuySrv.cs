/*
 * Borderless dialog that tells the user the company lacks rights to a feature and offers a
 * purchase button. When the button is clicked, it hashes the product number with a salt and asks
 * the cloud service for a purchase URL. It opens that URL in the default browser only if it is an
 * absolute http or https address, then closes.
 */
namespace K3QGPTool
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using K3QGPTool.com.kingdee.k3service;

    public class frmBuySrv : Form
    {
        private PictureBox picClose;
        private Label lblTitle;
        private Label label2;
        private Button btnOriginalService;
        private Label label1;
        private Label label6;
        private Label lblClose;
        private Label label3;
        private IContainer components = null;

        public frmBuySrv()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Every exception is swallowed and the form closes on all paths, so a failed lookup simply
        /// ends the dialog with nothing opened.
        /// </summary>
        private void btnOriginalService_Click(object sender, EventArgs e)
        {
            try
            {
                // The hash input is the cloud shield app ID, the product number and the salt
                // joined together, so Program.ProductNo must already be set.
                string s = LicenseHelper.GetNormalLicense2(GptConst.TOOLS_CLOUDSHIELD + Program.ProductNo + GptConst.MD5CONST2).ToLower();
                using (KingdeeCloudService service = new KingdeeCloudService())
                {
                    string result = service.GetBuyKingdeeToolsServiceUrl(GptConst.TOOLS_CLOUDSHIELD, Program.ProductNo, Program.CustomerName, s);
                    Uri uri;
                    if (!string.IsNullOrEmpty(result)
                        && Uri.TryCreate(result.Trim(), UriKind.Absolute, out uri)
                        && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(uri.AbsoluteUri);
                    }
                }
            }
            catch (Exception)
            {
            }
            base.Close();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.label2 = new Label();
            this.btnOriginalService = new Button();
            this.picClose = new PictureBox();
            this.label1 = new Label();
            this.label6 = new Label();
            this.lblClose = new Label();
            this.label3 = new Label();
            ((ISupportInitialize) this.picClose).BeginInit();
            base.SuspendLayout();
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft YaHei", 18f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(234, 76, 75);
            this.lblTitle.Location = new Point(86, 41);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(532, 24);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "系统检测到贵公司尚未具有使用物料保质期的权限，暂不能使用！";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft YaHei", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
            this.label2.ForeColor = Color.FromArgb(34, 34, 34);
            this.label2.Location = new Point(201, 76);
            this.label2.Name = "label2";
            this.label2.Size = new Size(289, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "您可以点击下列按钮获得物料保质期服务权限";
            this.btnOriginalService.FlatAppearance.BorderSize = 0;
            this.btnOriginalService.FlatStyle = FlatStyle.Flat;
            this.btnOriginalService.Font = new Font("Microsoft YaHei", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnOriginalService.ForeColor = Color.White;
            this.btnOriginalService.Image = K3QGPTool.Properties.Resources.buybutton;
            this.btnOriginalService.Location = new Point(245, 128);
            this.btnOriginalService.Name = "btnOriginalService";
            this.btnOriginalService.Size = new Size(207, 53);
            this.btnOriginalService.TabIndex = 7;
            this.btnOriginalService.Text = "购买云盾";
            this.btnOriginalService.UseVisualStyleBackColor = true;
            this.btnOriginalService.Click += new EventHandler(this.btnOriginalService_Click);
            this.picClose.Image = K3QGPTool.Properties.Resources.close2;
            this.picClose.Location = new Point(662, 1);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(15, 15);
            this.picClose.TabIndex = 4;
            this.picClose.TabStop = false;
            this.picClose.Click += new EventHandler(this.picClose_Click);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft YaHei", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.ForeColor = Color.FromArgb(155, 158, 170);
            this.label1.Location = new Point(292, 221);
            this.label1.Name = "label1";
            this.label1.Size = new Size(104, 17);
            this.label1.TabIndex = 17;
            this.label1.Text = "内的云盾系列产品";
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft YaHei", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label6.ForeColor = Color.FromArgb(155, 158, 170);
            this.label6.Location = new Point(254, 194);
            this.label6.Name = "label6";
            this.label6.Size = new Size(188, 17);
            this.label6.TabIndex = 16;
            this.label6.Text = "购买云盾可使用包括物料保质期在";
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new Font("Microsoft YaHei", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblClose.ForeColor = Color.Black;
            this.lblClose.Location = new Point(292, 263);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new Size(104, 17);
            this.lblClose.TabIndex = 18;
            this.lblClose.Text = "购买后立即生效！";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft YaHei", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
            this.label3.ForeColor = Color.Gray;
            this.label3.Location = new Point(38, 96);
            this.label3.Name = "label3";
            this.label3.Size = new Size(620, 20);
            this.label3.TabIndex = 19;
            this.label3.Text = "（发现部分电脑IE不能正常打开下列购买链接，建议使用谷歌浏览器“Chrome”作为默认浏览器）";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(680, 331);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.lblClose);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.btnOriginalService);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lblTitle);
            base.Controls.Add(this.picClose);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "frmBuySrv";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmBuySrv";
            ((ISupportInitialize) this.picClose).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
