/*
 * Downloads one headquarters task into the local database. DownloadDataToLocal logs in to
 * headquarters with the Server* properties and reads the task's table name, key field and SQL from
 * t_Task. It fills the SQL's placeholders from the branch properties, fetches the rows and logs
 * out. It then writes each row through the local session that Program.Login stored in
 * PublicString.UserGuid, deleting any row with the same key before inserting it. Progress and
 * failure messages go out through OnExecSchedule by way of Schedule, and ToLiteral turns values
 * into SQL literals.
 */
using Ixtarix.Common;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;

namespace Ixtarix.DataTran
{
    /// <summary>
    /// 传输进度信息
    /// </summary>
    public class ExecScheduleEventArgs : EventArgs
    {
        /// <summary>
        /// DownloadDataToLocal fills one group per event: tipInfo alone for a failure, tranData
        /// true just before the fetch, all defaults after a successful fetch, and count with pos
        /// (rows done, counting from 1) after each row written.
        /// </summary>
        public string tipInfo = "";
        public bool tranData = false;
        public int count = 0;
        public int pos = 0;
    }

    /// <summary>
    /// 数据传输客户端:从总部下载任务的数据到本机构的数据库
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Handlers run synchronously on the thread that calls DownloadDataToLocal, once for each
        /// progress step.
        /// </summary>
        public delegate void ExecScheduleHandler(ExecScheduleEventArgs e);
        public event ExecScheduleHandler OnExecSchedule;

        /// <summary>
        /// SubGuid, SubCode, CustomerCode and SupplierCode only fill the @ placeholders of the task
        /// SQL. The Server* values log in to headquarters, with ServerAccountNo as the account. The
        /// Client* values pick the local server and account for the writes.
        /// </summary>
        public string SubGuid { get; set; }
        public string SubCode { get; set; }
        public string CustomerCode { get; set; }
        public string SupplierCode { get; set; }
        public string ServerAccountNo { get; set; }
        public string ServerFacadeURL { get; set; }
        public string ServerUserCode { get; set; }
        public string ServerUserPass { get; set; }
        public string ClientAccountNo { get; set; }
        public string ClientFacadeURL { get; set; }

        #region 下载数据
        /// <summary>
        /// 下载任务(类型 type,编号 typeNO)的数据到本地,全部写入时返回 true
        /// </summary>
        public bool DownloadDataToLocal(int type, int typeNO)
        {
            //登录总部服务器
            Ixtarix.RCP.NET.NetAccesser objServerAccesser = NewAccesser(ServerFacadeURL);
            Hashtable h = new Hashtable();
            h.Add("userCode", ServerUserCode);
            h.Add("pwd", ServerUserPass);
            h.Add("dbNumber", ServerAccountNo);
            h.Add("ClientType", "DotNetWinForm");
            h.Add("IP", "");
            objServerAccesser.UserName = ServerUserCode;
            objServerAccesser.Password = ServerUserPass;
            objServerAccesser.DataBaseNumber = ServerAccountNo;
            // A reply that is null or not a Hashtable counts as a failed login, just like
            // HasError.
            Hashtable Info = objServerAccesser.DoPostBack("login", "", "login", h) as Hashtable;
            if (objServerAccesser.HasError || Info == null)
            {
                // No session exists yet, so there is nothing to log out before returning.
                Schedule(new ExecScheduleEventArgs { tipInfo = "登录总部服务器失败!" });
                return false;
            }
            // Every later call to headquarters passes this session id.
            objServerAccesser.UserGuid = Info["UserGuid"].ToString();

            //读取下载任务
            string strSQL = "Select FTableName,FKeyField,FSQL From t_Task Where FType=" + type.ToString() + " and FID=" + typeNO.ToString();
            // A failed query also ends here, because a reply that is not a DataTable becomes null;
            // only the first task row returned is used.
            DataTable objTask = objServerAccesser.DoPostBack("RCP", objServerAccesser.UserGuid, "GetDataTable", strSQL) as DataTable;
            if (objTask == null || objTask.Rows.Count == 0)
            {
                // The session is open now, so it is logged out before returning.
                objServerAccesser.DoPostBack("login", "", "unlogin", objServerAccesser.UserGuid);
                Schedule(new ExecScheduleEventArgs { tipInfo = "总部没有该下载任务!" });
                return false;
            }
            string strTable = objTask.Rows[0]["FTableName"].ToString();
            string strKey = objTask.Rows[0]["FKeyField"].ToString();
            // Each placeholder becomes a quoted literal, so a FSQL of "Where FSubCode=@SubCode"
            // with SubCode "01" becomes "Where FSubCode='01'", and a null property becomes NULL.
            strSQL = objTask.Rows[0]["FSQL"].ToString()
                .Replace("@SubCode", ToLiteral(SubCode))
                .Replace("@SubGuid", ToLiteral(SubGuid))
                .Replace("@CustomerCode", ToLiteral(CustomerCode))
                .Replace("@SupplierCode", ToLiteral(SupplierCode));

            //取总部数据
            Schedule(new ExecScheduleEventArgs { tranData = true });
            // The columns of this result become the insert's column list, so their names must
            // exist in the local table strTable.
            DataTable objTable = objServerAccesser.DoPostBack("RCP", objServerAccesser.UserGuid, "GetDataTable", strSQL) as DataTable;
            // HasError is saved before the logout call, which could otherwise overwrite what it
            // reports about the fetch.
            bool hasError = objServerAccesser.HasError;
            objServerAccesser.DoPostBack("login", "", "unlogin", objServerAccesser.UserGuid);
            if (hasError || objTable == null)
            {
                Schedule(new ExecScheduleEventArgs { tipInfo = "读取总部数据失败!" });
                return false;
            }
            // An event with all default values (tranData false, no tip, no counts) marks the end
            // of the fetch.
            Schedule(new ExecScheduleEventArgs());

            //写入本地数据库
            Ixtarix.RCP.NET.NetAccesser objAccesser = NewAccesser(ClientFacadeURL);
            // Local writes reuse the session stored by Program.Login, so that login must have
            // succeeded first; DataBaseNumber selects the client account.
            objAccesser.UserGuid = PublicString.UserGuid;
            objAccesser.DataBaseNumber = ClientAccountNo;
            // Rows are written one by one, so on a failure the rows written before it stay in the
            // local table.
            for (int i = 0; i < objTable.Rows.Count; i++)
            {
                DataRow objRow = objTable.Rows[i];
                StringBuilder strFields = new StringBuilder();
                StringBuilder strValues = new StringBuilder();
                foreach (DataColumn objColumn in objTable.Columns)
                {
                    strFields.Append(strFields.Length > 0 ? "," : "").Append(objColumn.ColumnName);
                    strValues.Append(strValues.Length > 0 ? "," : "").Append(ToLiteral(objRow[objColumn]));
                }
                // Delete then insert replaces a row with the same key, e.g. key FItemID with value
                // 2 gives "Delete From t_Item Where FItemID=2". objRow[strKey] throws
                // ArgumentException if the fetched columns lack the key field.
                objAccesser.DoPostBack("RCP", objAccesser.UserGuid, "ExecuteSQL", "Delete From " + strTable + " Where " + strKey + "=" + ToLiteral(objRow[strKey]));
                // If the delete failed, the insert is skipped and HasError still holds that
                // failure for the check below.
                if (!objAccesser.HasError)
                    objAccesser.DoPostBack("RCP", objAccesser.UserGuid, "ExecuteSQL", "Insert Into " + strTable + " (" + strFields + ") Values (" + strValues + ")");
                if (objAccesser.HasError)
                {
                    Schedule(new ExecScheduleEventArgs { tipInfo = "写入本地数据库失败!" });
                    return false;
                }
                // With 3 rows the events carry count 3 and pos 1, 2, 3 in turn.
                Schedule(new ExecScheduleEventArgs { count = objTable.Rows.Count, pos = i + 1 });
            }
            // Also true when the fetch returned no rows, since the loop then writes nothing.
            return true;
        }
        #endregion

        private void Schedule(ExecScheduleEventArgs e)
        {
            // With no subscribers the event is simply dropped.
            if (OnExecSchedule != null) OnExecSchedule(e);
        }

        /// <summary>
        /// 按地址建访问器:http 开头时为 WebBase,否则为 WindowsBase
        /// </summary>
        internal static Ixtarix.RCP.NET.NetAccesser NewAccesser(string url)
        {
            return new Ixtarix.RCP.NET.NetAccesser(url, url.ToUpper().StartsWith("HTTP") ? Ixtarix.RCP.NET.emLinkType.WebBase : Ixtarix.RCP.NET.emLinkType.WindowsBase);
        }

        /// <summary>
        /// 值转为 SQL 常量
        /// </summary>
        private static string ToLiteral(object value)
        {
            // A missing value becomes the unquoted keyword NULL.
            if (value == null || value is DBNull) return "NULL";
            // Invariant culture keeps 2.25 as "2.25" even where the current culture writes a
            // decimal comma. Numeric types not listed here, such as uint, fall through to the
            // quoted string branch.
            if (value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            if (value is byte[])
                return "X'" + BitConverter.ToString((byte[])value).Replace("-", "") + "'";
            // Single quotes are doubled, so a'b becomes 'a''b'. Any other type, such as bool, is
            // quoted text, e.g. 'True'.
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }
    }
}
