/*
 * Downloads transfer tasks from a remote application server into the local database. On load the
 * form reads the branch, supplier and customer codes and the local endpoint (scheme 99) through
 * the local accesser, then fills the scheme combo with every other transfer scheme. Choosing a
 * scheme ends any earlier remote session, builds a remote accesser from that scheme's server
 * field, logs in, and lists that server's active tasks of the scheme's transfer type in the grid.
 * The download button passes the selected task's type and number, with the codes and endpoints
 * gathered earlier, to a Client object, whose progress events feed the log box and the progress
 * bar. Closing the form logs out any remote session still held.
 */
using Ixtarix.Common;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace Ixtarix.DataTran.Win
{
    public partial class frmDown : Ixtarix.Common.Win.FormBase
    {
        //*客户端信息*//
        private string ClientURL = "";
        /// <summary>
        /// Local endpoint and account from scheme 99, filled on load and passed to Client as the
        /// local side; both stay empty if that row is missing.
        /// </summary>
        private string ClientAccountNO = "";
        //*服务器信息*//

        private string ServerURL = "";
        /// <summary>
        /// Set only after a successful remote login. ServerURL keeps the raw FSockServer text,
        /// which ReceiveData normalizes again.
        /// </summary>
        private string ServerAccountNO = "";
        private string ServerUserName = "";
        private string ServerPass = "";

        /// <summary>
        /// objAccesser talks to the local facade and is created on load. objServerAccesser is
        /// replaced on each scheme selection and carries the remote session's UserGuid.
        /// </summary>
        private Ixtarix.RCP.NET.NetAccesser objAccesser = null;
        private Ixtarix.RCP.NET.NetAccesser objServerAccesser = null;
        /// <summary>
        /// Kept as object because DoPostBack returns object. Nulls become "" on load so ReceiveData
        /// can call ToString; subGuid is a copy of subCode.
        /// </summary>
        private object subCode = "";
        private object subGuid = "";
        private object subSupplierCode = "";
        private object subCustomerCode = "";

        public frmDown()
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent because the controls must exist
            // before events can be wired to them.
            this.Load += new System.EventHandler(this.frmDown_Load);
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            btnClear.Click += new System.EventHandler(this.btnClear_Click);
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            cmbSchema.SelectedIndexChanged += new EventHandler(cmbSchema_SelectedIndexChanged);
            this.FormClosing += new FormClosingEventHandler(frmDown_FormClosing);
        }
        #region 退出关闭事件

        /// <summary>
        /// Posts "unlogin" with the current UserGuid only when a remote session was opened. Errors
        /// are shown, but e.Cancel is left alone, so the form still closes.
        /// </summary>
        private void frmDown_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (objServerAccesser != null)
                {
                    if (objServerAccesser.UserGuid.Length > 0)
                    {
                        objServerAccesser.DoPostBack("login", "", "unlogin", objServerAccesser.UserGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 下载组选择改变
        private void cmbSchema_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null while the combo has no rows, so nothing is done until a
                // scheme exists.
                if (cmbSchema.SelectedItem == null) return;
                string UserGuid = "";
                if (objServerAccesser != null)
                    UserGuid = objServerAccesser.UserGuid;
                // Ends the previous scheme's session before a new accesser replaces it; otherwise
                // that session would stay open on the server.
                if (UserGuid.Length > 0)
                    objServerAccesser.DoPostBack("login", "", "unlogin", UserGuid);
                dataGrid.DataSource = null;
                string strSQL = "";
                long schemeId;
                // Column 0 of the combo row is 传输方案号. Parsing it to a long means only a number
                // goes into the SQL text; a non-numeric id stops here and leaves the grid unbound.
                if (!long.TryParse(((DataRowView)cmbSchema.SelectedItem)[0].ToString(), out schemeId)) return;
                // fid<>99 keeps the local-endpoint row from being used as a remote server.
                strSQL = "Select t2.FID 传输方案号,t2.FSockServer,t2.FHeadAccount,t2.FHeadUser,t2.FHeadPass From t_Set t2 where t2.FID=" + schemeId.ToString() + " and fid<>99   Order By t2.FID";
                DataTable objTable = objAccesser.DoPostBack("RCP", PublicString.UserGuid, "GetDataTable", strSQL) as DataTable;
                if (objTable.Rows.Count == 0)
                {
                    dataGrid.Rows.Clear();
                    return;
                }
                // A server value starting with "http" in any case gets "/Request.axd" appended and
                // uses a web link; any other value is treated as a folder. A value shorter than
                // four characters makes Substring throw, and the catch reports it.
                if (objTable.Rows[0]["FSockServer"].ToString().Substring(0, 4).ToUpper() == "HTTP")
                    objServerAccesser = new Ixtarix.RCP.NET.NetAccesser(objTable.Rows[0]["FSockServer"].ToString() + "/Request.axd", Ixtarix.RCP.NET.emLinkType.WebBase);
                else
                {
                    string sPath = "";
                    sPath = objTable.Rows[0]["FSockServer"].ToString();
                    // Example: "localhost" becomes "AppServer\Facade". It has no colon, so it is
                    // joined to the application base directory and given a trailing backslash,
                    // e.g. "...\AppServer\Facade\". "D:\Facade" contains a colon, is kept as an
                    // absolute path, and only gains the trailing backslash.
                    if (sPath.ToUpper() == "LOCALHOST")
                    {
                        sPath = "AppServer\\Facade";
                    }
                    if (!sPath.Contains(":"))
                    {
                        if (sPath.StartsWith("\\"))
                        {
                            // A leading backslash is dropped so the value joins BaseDirectory as a
                            // relative path.
                            sPath = sPath.Substring(1);
                        }
                        sPath = AppDomain.CurrentDomain.BaseDirectory + sPath;
                    }
                    if (!sPath.EndsWith("\\"))
                    {
                        sPath = sPath + "\\";
                    }
                    objServerAccesser = new Ixtarix.RCP.NET.NetAccesser(sPath, Ixtarix.RCP.NET.emLinkType.WindowsBase);
                }
                // Login arguments use the keys the login call reads; the same credentials are also
                // set on the accesser itself.
                Hashtable h = new Hashtable();
                h.Add("userCode", objTable.Rows[0]["FHeadUser"].ToString());
                h.Add("pwd", objTable.Rows[0]["FHeadPass"].ToString());
                h.Add("dbNumber", objTable.Rows[0]["FHeadAccount"].ToString());
                h.Add("ClientType", "DotNetWinForm");
                h.Add("IP", "");
                objServerAccesser.UserName = objTable.Rows[0]["FHeadUser"].ToString();
                objServerAccesser.Password = objTable.Rows[0]["FHeadPass"].ToString();
                objServerAccesser.DataBaseNumber = objTable.Rows[0]["FHeadAccount"].ToString();
                Hashtable Info = objServerAccesser.DoPostBack("login", "", "login", h) as Hashtable;
                // On an error or an empty reply the method returns with the grid unbound. The
                // Server* fields keep the values from any earlier successful scheme.
                if (objServerAccesser.HasError) return;
                if (Info.Count == 0)
                {
                    return;
                }
                // Later task queries and the closing logout use this session id.
                objServerAccesser.UserGuid = Info["UserGuid"].ToString();
                ServerAccountNO = objTable.Rows[0]["FHeadAccount"].ToString();
                ServerPass = objTable.Rows[0]["FHeadPass"].ToString();
                ServerURL = objTable.Rows[0]["FSockServer"].ToString();
                ServerUserName = objTable.Rows[0]["FHeadUser"].ToString();
                string strType = "1";


                // A FTranType of 0 maps to task type 1; the load query turns a null ftrantype into
                // 0. Any other value is used as is, e.g. 0→1, 3→3.
                if (((DataRowView)cmbSchema.SelectedItem)["FTranType"].ToString() == "0")
                    strType = "1";
                else
                    strType = ((DataRowView)cmbSchema.SelectedItem)["FTranType"].ToString();

                long tranType;
                if (!long.TryParse(strType, out tranType)) return;
                // The task list comes from the remote server under the new session. Only tasks
                // with FExecStatus=1 of the chosen type are listed, so the grid columns are 类型, 编号
                // and 名称.
                strSQL = "Select FType As 类型,FID As 编号,FName As 名称 From t_Task Where FExecStatus=1 and ftype=" + tranType.ToString() + " Order By FType,FID";
                objTable = objServerAccesser.DoPostBack("RCP", objServerAccesser.UserGuid, "GetDataTable", strSQL) as DataTable;
                dataGrid.DataSource = objTable;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 窗体启动
        private void frmDown_Load(object sender, EventArgs e)
        {
            try
            {
                objAccesser = new Ixtarix.RCP.NET.NetAccesser(facadeURL, linkType);
                string strSQL = "";

                //获取本单位编号
                strSQL = "Select FValue From t_SystemProfile Where FKey='BranchCode'";
                // GetValue returns the first value found; subGuid is given the same branch code.
                subCode = objAccesser.DoPostBack("RCP", Ixtarix.Common.PublicString.UserGuid, "GetValue", strSQL);
                if (subCode == null) subCode = "";
                subGuid = subCode;
                if (subGuid == null) subGuid = "";
                // Without a branch code the controls are disabled and the form closes from inside
                // Load, so none of the later queries run.
                if (subCode.ToString().Trim().Length == 0)
                {
                    ShowMessage("你还没有设置分支机构编号,不能使用上传模块,请在账套信息设置中设置分支机构编号!");
                    cmbSchema.Enabled = false;
                    btnOK.Enabled = false;
                    this.Close();
                    return;
                }

                //获取供应商编号
                strSQL = "Select FValue From t_SystemProfile Where FKey='SupplierCode'";
                subSupplierCode = objAccesser.DoPostBack("RCP", Ixtarix.Common.PublicString.UserGuid, "GetValue", strSQL);
                if (subSupplierCode == null) subSupplierCode = "";

                //获取客户编号
                strSQL = "Select FValue From t_SystemProfile Where FKey='CustomerCode'";
                subCustomerCode = objAccesser.DoPostBack("RCP", Ixtarix.Common.PublicString.UserGuid, "GetValue", strSQL);
                if (subCustomerCode == null) subCustomerCode = "";

                //获取客户端的服务器信息
                strSQL = "Select t2.FID 传输方案号,t2.FSockServer,t2.FHeadAccount,t2.FHeadUser,t2.FHeadPass From t_Set t2 where t2.FID=99  Order By t2.FID";
                // Reads the local endpoint, scheme 99. It goes through the same HTTP-or-folder
                // normalization as the remote server and is stored in ClientURL.
                DataTable objTable = objAccesser.DoPostBack("RCP", Ixtarix.Common.PublicString.UserGuid, "GetDataTable", strSQL) as DataTable;
                if (objTable.Rows.Count > 0)
                {
                    if (objTable.Rows[0]["FSockServer"].ToString().Substring(0, 4).ToUpper() == "HTTP")
                        ClientURL = objTable.Rows[0]["FSockServer"].ToString() + "/Request.axd";
                    else
                    {
                        string sPath = "";
                        sPath = objTable.Rows[0]["FSockServer"].ToString();
                        if (sPath.ToUpper() == "LOCALHOST")
                        {
                            sPath = "AppServer\\Facade";
                        }
                        if (!sPath.Contains(":"))
                        {
                            if (sPath.StartsWith("\\"))
                            {
                                sPath = sPath.Substring(1);
                            }
                            sPath = AppDomain.CurrentDomain.BaseDirectory + sPath;
                        }
                        if (!sPath.EndsWith("\\"))
                        {
                            sPath = sPath + "\\";
                        }
                        ClientURL = sPath;
                    }
                    ClientAccountNO = objTable.Rows[0]["FHeadAccount"].ToString();
                }
                //获取传输方案列表
                if (PublicString.OperatorInfo.DBType.ToUpper() == "ORACLE")
                    strSQL = "Select t2.FID 传输方案号,t2.FSockServer || '[' || t2.FHeadAccountName || ']' 应用服务器信息,t2.FHeadAccount,t2.FHeadUser,t2.FHeadPass,nvl(t2.ftrantype,0) ftrantype From t_Set t2 where t2.fid<>99 Order By t2.FID";
                else
                    strSQL = "Select t2.FID 传输方案号,t2.FSockServer + '[' + t2.FHeadAccountName + ']' 应用服务器信息,t2.FHeadAccount,t2.FHeadUser,t2.FHeadPass,isnull(t2.ftrantype,0) ftrantype From t_Set t2 where t2.fid<>99 Order By t2.FID";
                // The display text is server plus "[account name]", built with || on Oracle and +
                // elsewhere. Setting SelectedIndex to 0 explicitly makes the first scheme log in
                // and load its tasks when the form opens.
                DataSet objSet = objAccesser.DoPostBack("RCP", Ixtarix.Common.PublicString.UserGuid, "GetDataSet", strSQL) as DataSet;
                cmbSchema.DataSource = objSet.Tables[0];
                cmbSchema.DisplayMember = "应用服务器信息";
                cmbSchema.ValueMember = "传输方案号";
                if (cmbSchema.Items.Count > 0) cmbSchema.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 确定按钮事件支持
        /// <summary>
        /// Grid rows exist only after a successful remote login and task query, so an empty grid is
        /// reported as a connection failure. ReceiveData handles its own exceptions, so the cursor
        /// is always restored.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (dataGrid.RowCount > 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                ReceiveData();
                Cursor.Current = Cursors.Default;
            }
            else
            {
                ShowMessage("连接远程服务器失败，不能执行下载操作！");
            }
        }
        #endregion

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtList.Clear();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        private void ReceiveData()
        {
            // Reads the task from the row of the grid's current cell. With no current cell or a
            // non-integer value the lines below throw, and the catch shows the message.
            try
            {
                Client objClient = new Client();
                int type = int.Parse(dataGrid["类型", dataGrid.CurrentCell.RowIndex].Value.ToString());
                int typeNO = int.Parse(dataGrid["编号", dataGrid.CurrentCell.RowIndex].Value.ToString());
                // Runs on the UI thread; DoEvents lets the log box repaint before the blocking
                // download starts.
                Application.DoEvents();
                txtList.Text = "[" + DateTime.Now.ToLongTimeString() + "]:开始下载数据,请稍候...";
                Application.DoEvents();
                // Detaching before attaching leaves at most one subscription of this handler.
                objClient.OnExecSchedule -= new Client.ExecScheduleHandler(objClient_OnExecSchedule);
                objClient.OnExecSchedule += new Client.ExecScheduleHandler(objClient_OnExecSchedule);
                Application.DoEvents();
                objClient.SubGuid = subGuid.ToString();
                objClient.SubCode = subCode.ToString();
                objClient.CustomerCode = subCustomerCode.ToString();
                objClient.SupplierCode = subSupplierCode.ToString();
                objClient.ServerAccountNo = ServerAccountNO;
                objClient.ServerFacadeURL = ServerURL;
                objClient.ClientAccountNo = ClientAccountNO;
                objClient.ClientFacadeURL = ClientURL;


                // ServerURL holds the raw scheme value, so the endpoint is rebuilt with the same
                // HTTP-or-folder rule used when the accesser was created.
                if (ServerURL.ToUpper().Substring(0, 4) == "HTTP")
                {
                    objClient.ServerFacadeURL = objClient.ServerFacadeURL + "/Request.axd";
                }
                else
                {
                    string sPath = "";
                    sPath = objClient.ServerFacadeURL;
                    if (sPath.ToUpper() == "LOCALHOST")
                    {
                        sPath = "AppServer\\Facade";
                    }
                    if (!sPath.Contains(":"))
                    {
                        if (sPath.StartsWith("\\"))
                        {
                            sPath = sPath.Substring(1);
                        }
                        sPath = AppDomain.CurrentDomain.BaseDirectory + sPath;
                    }
                    if (!sPath.EndsWith("\\"))
                    {
                        sPath = sPath + "\\";
                    }
                    objClient.ServerFacadeURL = sPath;
                }

                objClient.ServerUserCode = ServerUserName;
                objClient.ServerUserPass = ServerPass;
                // Downloads the chosen task into the local account. The boolean result only
                // decides which line is added to the log.
                bool result = objClient.DownloadDataToLocal(type, typeNO);
                if (result)
                {
                    // Log lines are separated with '\r' and stamped with the current time.
                    txtList.Text = txtList.Text + '\r' + "[" + DateTime.Now.ToLongTimeString() + "]:下载数据成功";
                }
                else
                {
                    txtList.Text = txtList.Text + '\r' + "[" + DateTime.Now.ToLongTimeString() + "]:下载数据失败";
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// 更新进度条
        /// </summary>
        /// <param name="e"></param>
        private void objClient_OnExecSchedule(ExecScheduleEventArgs e)
        {
            try
            {
                // Lets the form repaint between progress reports during the download.
                Application.DoEvents();
                Application.DoEvents();
                // Priority: a tip text is logged first; otherwise tranData logs a "transferring"
                // line; otherwise a count of 0 marks the end of transfer; otherwise pos/count
                // drives the bar. Example: count=200, pos=50 fills a quarter of the bar.
                if (e.tipInfo.Length > 0)
                {
                    txtList.Text = txtList.Text + '\r' + "[" + DateTime.Now.ToLongTimeString() + "]:" + e.tipInfo;
                }
                else
                    if (e.tranData)
                    {
                        txtList.Text = txtList.Text + '\r' + "[" + DateTime.Now.ToLongTimeString() + "]:正在传输数据,请稍候...";
                    }
                    else
                    {
                        if (e.count == 0)
                        {
                            txtList.Text = txtList.Text + '\r' + "[" + DateTime.Now.ToLongTimeString() + "]:传输数据完毕,开始接收数据到数据库中,,请稍候...";
                        }
                        else
                        {
                            progressBar1.Minimum = 0;
                            progressBar1.Maximum = e.count;
                            // Value must lie between 0 and count; a pos outside that range throws,
                            // and the catch shows the message.
                            progressBar1.Value = e.pos;
                        }
                    }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
    }
}
