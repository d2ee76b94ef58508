// 替身：代替厂商框架 Ixtarix.Common.Win 的窗体基类 FormBase，只含本项目调用的成员。
using System.Configuration;
using System.Windows.Forms;

namespace Ixtarix.Common.Win
{
    /// <summary>
    /// 窗体基类:应用服务器地址与连接方式取自 App.config 的 FacadeURL
    /// </summary>
    public class FormBase : Form
    {
        protected string facadeURL = ConfigurationManager.AppSettings["FacadeURL"] ?? "";
        protected Ixtarix.RCP.NET.emLinkType linkType;

        public FormBase()
        {
            linkType = facadeURL.ToUpper().StartsWith("HTTP") ? Ixtarix.RCP.NET.emLinkType.WebBase : Ixtarix.RCP.NET.emLinkType.WindowsBase;
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        public void ShowMessage(string message)
        {
            MessageBox.Show(this, message, this.Text);
        }
    }
}
