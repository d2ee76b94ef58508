// 替身：代替厂商的应用服务器。账套 N 是文件夹中的 SQLite 文件 N.db(Mono.Data.Sqlite)，
// 注册了两参数的 nvl 函数以应答 Oracle 分支的 SQL；会话在本进程内保存。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace Ixtarix.RCP.NET
{
    /// <summary>
    /// Oracle 的 nvl(值,缺省值)
    /// </summary>
    [SqliteFunction(Name = "nvl", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class NvlFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] == null || args[0] is DBNull ? args[1] : args[0];
        }
    }

    /// <summary>
    /// 应用服务器:登录、注销与执行 SQL
    /// </summary>
    public class AppServer
    {
        private static Dictionary<string, string> sessions = new Dictionary<string, string>();
        private string folder;

        static AppServer()
        {
            SqliteFunction.RegisterFunction(typeof(NvlFunction));
        }

        public AppServer(string url)
        {
            folder = url.Replace('\\', '/');
            if (!Path.IsPathRooted(folder))
            {
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            }
        }

        /// <summary>
        /// 执行一次调用,应答{结果,是否出错}
        /// </summary>
        public object[] Call(string service, string userGuid, string method, object param, string dataBaseNumber)
        {
            try
            {
                if (service == "login" && method == "login")
                {
                    string dbNumber = ((Hashtable)param)["dbNumber"].ToString();
                    if (!File.Exists(FileOf(dbNumber))) throw new Exception("账套不存在:" + dbNumber);
                    Hashtable info = new Hashtable();
                    info["UserGuid"] = Guid.NewGuid().ToString();
                    info["DBType"] = "ORACLE";
                    lock (sessions) sessions[info["UserGuid"].ToString()] = dbNumber;
                    return new object[] { info, false };
                }
                if (service == "login" && method == "unlogin")
                {
                    lock (sessions) sessions.Remove(param.ToString());
                    return new object[] { null, false };
                }
                string account;
                lock (sessions)
                {
                    if (!sessions.TryGetValue(userGuid, out account)) throw new Exception("会话不存在:" + userGuid);
                }
                if (!string.IsNullOrEmpty(dataBaseNumber)) account = dataBaseNumber;
                using (SqliteConnection objConnection = new SqliteConnection("Data Source=" + FileOf(account)))
                {
                    objConnection.Open();
                    SqliteCommand objCommand = new SqliteCommand(param.ToString(), objConnection);
                    switch (method)
                    {
                        case "GetValue":
                            return new object[] { objCommand.ExecuteScalar(), false };
                        case "GetDataTable":
                            DataTable objTable = new DataTable("Table");
                            new SqliteDataAdapter(objCommand).Fill(objTable);
                            return new object[] { objTable, false };
                        case "GetDataSet":
                            DataSet objSet = new DataSet();
                            new SqliteDataAdapter(objCommand).Fill(objSet);
                            return new object[] { objSet, false };
                        case "ExecuteSQL":
                            return new object[] { objCommand.ExecuteNonQuery(), false };
                    }
                    throw new Exception("不支持的方法:" + method);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return new object[] { null, true };
            }
        }

        private string FileOf(string account)
        {
            return Path.Combine(folder, account + ".db");
        }
    }
}
