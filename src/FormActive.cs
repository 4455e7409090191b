/*
 * An activation dialog for the K/3 tool. On load it copies Program.k3signature into the signature
 * box. The activate button requires both boxes to be non-empty. It then decrypts the entered code
 * with Encrypt.Decrypt and compares the result with the signature text. On a match it registers
 * through RegSoftware and restarts the application; otherwise it shows a failure message.
 */
using System;
using System.Windows.Forms;

namespace K3QGPTool
{
    public partial class FormActive : Form
    {
        public FormActive()
        {
            InitializeComponent();
        }

        private void FormActive_Load(object sender, EventArgs e)
        {
            // Only prefills the box, which stays editable; activation reads the box's current
            // text, not Program.k3signature.
            tbSoftCode.Text = Program.k3signature;
        }

        private void buttonEx2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonEx1_Click(object sender, EventArgs e)
        {
            string key = tbActiveCode.Text;
            string mk = tbSoftCode.Text;
            string mkcode;
            string skeycode;

            if (mk == "")
            {
                MessageBox.Show("获取软件特征码失败！请输入K/3软件特征码！（可在K/3主界面中【帮助】菜单下【关于】界面中找到）", "金蝶提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (key == "")
            {
                MessageBox.Show("请输入激活码！", "金蝶提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            mkcode = Encrypt.EEncrypt(mk);
            skeycode = Encrypt.Decrypt(key);

            // An exact ordinal string match, so a difference in case or a stray space fails
            // activation.
            if (skeycode == mk)
            {
                RegSoftware RS = new RegSoftware();
                RS.RegistSoft("2017-11-01", "2099-11-01");
                MessageBox.Show("激活成功", "金蝶提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Runs only after the modal success message is dismissed.
                System.Windows.Forms.Application.Restart();

            }
            else
            {
                MessageBox.Show("激活失败,可能是由于该激活码与软件特征码不匹配！", "激活失败", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }


        }

        private void linklblBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link target is assigned at click time rather than in the designer.
            e.Link.LinkData = "http://mall.example/goods/view.action?id=360947";
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
    }
}
