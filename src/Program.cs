/*
 * Starts the download program. It logs in to the local application server from the App.config
 * settings and opens frmDown only after that succeeds, so the session id that Client uses for
 * local writes is already in PublicString.
 */
using Ixtarix.Common;
using System;
using System.Collections;
using System.Configuration;
using System.Windows.Forms;

namespace Ixtarix.DataTran.Win
{
    static class Program
    {
        /// <summary>
        /// 登录本地应用服务器后打开数据下载窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // On failure the program shows a message and exits without opening a window.
            if (!Login())
            {
                MessageBox.Show("登录应用服务器失败!", "数据下载");
                return;
            }
            Application.Run(new frmDown());
        }

        /// <summary>
        /// 按 App.config 登录本地应用服务器,成功时把会话号与数据库类型放入 PublicString
        /// </summary>
        internal static bool Login()
        {
            // FacadeURL, UserCode, Password and AccountNo come from appSettings; a missing
            // FacadeURL gives null, and NewAccesser then throws.
            string strURL = ConfigurationManager.AppSettings["FacadeURL"];
            Ixtarix.RCP.NET.NetAccesser objAccesser = Client.NewAccesser(strURL);
            Hashtable h = new Hashtable();
            h.Add("userCode", ConfigurationManager.AppSettings["UserCode"]);
            h.Add("pwd", ConfigurationManager.AppSettings["Password"]);
            h.Add("dbNumber", ConfigurationManager.AppSettings["AccountNo"]);
            h.Add("ClientType", "DotNetWinForm");
            h.Add("IP", "");
            Hashtable Info = objAccesser.DoPostBack("login", "", "login", h) as Hashtable;
            // A failed call or a reply that is not a Hashtable returns false and leaves
            // PublicString unchanged.
            if (objAccesser.HasError || Info == null) return false;
            PublicString.UserGuid = Info["UserGuid"].ToString();
            PublicString.OperatorInfo.DBType = Info["DBType"].ToString();
            return true;
        }
    }
}
