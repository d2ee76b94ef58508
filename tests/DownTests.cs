/*
 * Exercises the download window and Client against SQLite account files. Each test rebuilds
 * account 001 (branch) and account 002 (head) in AppServer/Facade from schema.sql plus a sample
 * script, then logs in through Program.Login so PublicString holds a local session. The window is
 * driven through its private fields by reflection. Results are checked by querying the account
 * files directly with Sql. One test serves the same folder over HTTP to cover the web link path.
 */
using Ixtarix.Common;
using Ixtarix.DataTran.Win;
using Ixtarix.RCP.NET;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ixtarix.DataTran.Tests
{
    /// <summary>
    /// 数据下载窗口的任务:启动、选择方案、下载、清空与退出
    /// </summary>
    public class DownTests
    {
        private static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer", "Facade");

        public DownTests()
        {
            //xunit 的 AppDomain 的程序文件夹不以分隔符结尾,改为与程序运行时一样
            AppDomainSetup objSetup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            objSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            Directory.CreateDirectory(Folder);
            // Deleting and recreating both account files gives every test the same starting data,
            // so one test's changes to t_Set do not reach another.
            MakeAccount("001", "branch.sql");
            MakeAccount("002", "head.sql");
            // Login must succeed here, because Client's local writes use the session it stores.
            Assert.True((bool)typeof(frmDown).Assembly.GetType("Ixtarix.DataTran.Win.Program").GetMethod("Login", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        }

        [Fact]
        public void StartListsSchemeAndEnabledTasks()
        {
            // Account 009 has no file, so logging in for scheme 2 fails.
            Sql("001", "Update t_Set Set FSockServer = 'LOCALHOST', FHeadAccount = '009' Where FID = 2");
            using (frmDown form = Open())
            {
                Assert.Equal("LOCALHOST[总部]", Field<ComboBox>(form, "cmbSchema").Text);
                // Task ids are read from the grid's 编号 column in display order.
                Assert.Equal(new[] { "1", "2" }, TaskIds(form));
                //登录失败的方案不留前一方案的任务
                Field<ComboBox>(form, "cmbSchema").SelectedIndex = 1;
                Assert.Empty(TaskIds(form));
            }
        }

        [Fact]
        public void DownloadReplacesRowsAndPicksBranchRows()
        {
            using (frmDown form = Open())
            {
                // Grid rows 0 and 1 run tasks 1 and 2 in turn.
                Download(form, 0);
                Download(form, 1);
                Assert.EndsWith("下载数据成功", Field<RichTextBox>(form, "txtList").Text);
            }
            // The quote in 梨'子 survives ToLiteral's doubling, and a NULL price shows as empty
            // through ifnull.
            Assert.Equal("1苹果3.5|2梨'子2.25|3香蕉", Sql("001", "Select group_concat(FItemID || FName || ifnull(FPrice, ''), '|') From t_Item"));
            // Only ids 1 and 3 reach t_Stock, the rows the download SQL picks for this branch.
            Assert.Equal("1,3", Sql("001", "Select group_concat(FID) From t_Stock"));
            // The date text and the hex of FImage check the DateTime format and the X'' blob
            // literal that ToLiteral writes.
            Assert.Equal("2026-12-11 10:20:30.456 00FF", Sql("001", "Select FDate || ' ' || hex(FImage) From t_Item Where FItemID = 1"));
        }

        [Theory]
        [InlineData("009", 1, "登录总部服务器失败!")]
        [InlineData("002", 9, "总部没有该下载任务!")]
        public void DownloadFailsWithTip(string account, int task, string tip)
        {
            // Folder is a plain path, so both accessors use WindowsBase; the call below asks for a
            // task of type 1.
            Client objClient = new Client { ServerFacadeURL = Folder, ServerAccountNo = account, ClientFacadeURL = Folder, ClientAccountNo = "001" };
            List<string> tips = new List<string>();
            // Every event adds its tipInfo, empty ones included, so Contains looks only for the
            // failure message.
            objClient.OnExecSchedule += e => tips.Add(e.tipInfo);
            Assert.False(objClient.DownloadDataToLocal(1, task));
            Assert.Contains(tip, tips);
        }

        [Fact]
        public void HttpSchemeListsAndDownloads()
        {
            // Binding to port 0 lets the system choose a free port, which is released so that
            // HttpListener can take it.
            TcpListener objPort = new TcpListener(IPAddress.Loopback, 0);
            objPort.Start();
            int port = ((IPEndPoint)objPort.LocalEndpoint).Port;
            objPort.Stop();
            HttpListener objServer = HttpServer.Listen("http://127.0.0.1:" + port + "/", Folder);
            try
            {
                // An http address for scheme 2 makes that scheme reach headquarters through the
                // listener started above.
                Sql("001", "Update t_Set Set FSockServer = 'http://127.0.0.1:" + port + "/Ixtarix' Where FID = 2");
                using (frmDown form = Open())
                {
                    Field<ComboBox>(form, "cmbSchema").SelectedIndex = 1;
                    Assert.Equal(new[] { "1", "2" }, TaskIds(form));
                    Download(form, 0);
                    Assert.EndsWith("下载数据成功", Field<RichTextBox>(form, "txtList").Text);
                }
                Assert.Equal("苹果", Sql("001", "Select FName From t_Item Where FItemID = 1"));
            }
            finally
            {
                // Runs even when an assertion fails; stopping makes GetContext throw, which ends
                // the listener thread's loop.
                objServer.Stop();
            }
        }

        [Fact]
        public void ClearEmptiesLogAndExitLogsOut()
        {
            // Not in a using block, because btnCancel disposes the form.
            frmDown form = Open();
            Field<RichTextBox>(form, "txtList").Text = "日志";
            Field<Button>(form, "btnClear").PerformClick();
            Assert.Equal("", Field<RichTextBox>(form, "txtList").Text);
            NetAccesser objServer = Field<NetAccesser>(form, "objServerAccesser");
            // Before exit, the window's headquarters session still answers queries.
            Assert.NotNull(objServer.DoPostBack("RCP", objServer.UserGuid, "GetValue", "Select 1"));
            Field<Button>(form, "btnCancel").PerformClick();
            Assert.True(form.IsDisposed);
            // After btnCancel the same session is rejected, which shows that exiting logged it
            // out.
            objServer.DoPostBack("RCP", objServer.UserGuid, "GetValue", "Select 1");
            Assert.True(objServer.HasError);
        }

        /// <summary>
        /// Show raises Load, and DoEvents processes queued messages so the scheme list and task
        /// grid are filled before any assertion.
        /// </summary>
        private static frmDown Open()
        {
            frmDown form = new frmDown();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Setting CurrentCell selects the task row that btnOK then downloads.
        /// </summary>
        private static void Download(frmDown form, int row)
        {
            DataGridView dataGrid = Field<DataGridView>(form, "dataGrid");
            dataGrid.CurrentCell = dataGrid[0, row];
            Field<Button>(form, "btnOK").PerformClick();
        }

        private static string[] TaskIds(frmDown form)
        {
            return Field<DataGridView>(form, "dataGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["编号"].Value.ToString()).ToArray();
        }

        /// <summary>
        /// Reads a private instance field of frmDown; a wrong name makes GetField return null, and
        /// the call then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(frmDown form, string name)
        {
            return (T)typeof(frmDown).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// The old file is deleted first; opening the connection creates a new empty file, which
        /// schema.sql and the sample script then fill.
        /// </summary>
        private static void MakeAccount(string account, string sample)
        {
            File.Delete(Path.Combine(Folder, account + ".db"));
            Sql(account, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")) + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sample)));
        }

        /// <summary>
        /// Opens the account file directly, bypassing AppServer; Convert.ToString turns a null or
        /// DBNull scalar into an empty string.
        /// </summary>
        private static string Sql(string account, string sql)
        {
            using (SqliteConnection objConnection = new SqliteConnection("Data Source=" + Path.Combine(Folder, account + ".db")))
            {
                objConnection.Open();
                SqliteCommand objCommand = new SqliteCommand(sql, objConnection);
                return Convert.ToString(objCommand.ExecuteScalar());
            }
        }
    }
}
