// 替身：代替厂商以 http 提供服务的应用服务器(Request.axd)。用法: Ixtarix.Stubs.exe <前缀> <账套文件夹>，
// 例如 mono Ixtarix.Stubs.exe http://127.0.0.1:8090/ AppServer/Facade；应答由 AppServer 给出。
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Ixtarix.RCP.NET
{
    /// <summary>
    /// 以 HttpListener 应答 NetAccesser 的 WebBase 调用
    /// </summary>
    public static class HttpServer
    {
        public static void Main(string[] args)
        {
            Listen(args[0], args[1]);
            Console.WriteLine("应用服务器已启动:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在前缀上监听,账套文件在 folder 中
        /// </summary>
        public static HttpListener Listen(string prefix, string folder)
        {
            HttpListener objListener = new HttpListener();
            objListener.Prefixes.Add(prefix);
            objListener.Start();
            AppServer objServer = new AppServer(Path.GetFullPath(folder));
            new Thread(() =>
            {
                while (objListener.IsListening)
                {
                    HttpListenerContext objContext;
                    try
                    {
                        objContext = objListener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    BinaryFormatter objFormatter = new BinaryFormatter();
                    if (!objContext.Request.Url.AbsolutePath.EndsWith("Request.axd", StringComparison.OrdinalIgnoreCase))
                    {
                        objContext.Response.StatusCode = 404;
                        objContext.Response.Close();
                        continue;
                    }
                    object[] request = (object[])objFormatter.Deserialize(objContext.Request.InputStream);
                    object[] answer = objServer.Call((string)request[0], (string)request[1], (string)request[2], request[3], (string)request[4]);
                    objFormatter.Serialize(objContext.Response.OutputStream, answer);
                    objContext.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return objListener;
        }
    }
}
