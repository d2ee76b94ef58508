// 替身：代替厂商框架 Ixtarix.RCP.NET 的 NetAccesser。WindowsBase 时在本进程内调用 AppServer，
// WebBase 时把调用用 BinaryFormatter 序列化后 POST 到 URL(由 HttpServer 替身应答)。
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ixtarix.RCP.NET
{
    /// <summary>
    /// 连接方式
    /// </summary>
    public enum emLinkType
    {
        WebBase,
        WindowsBase
    }

    /// <summary>
    /// 应用服务器访问器
    /// </summary>
    public class NetAccesser
    {
        private string url = "";
        private emLinkType linkType;

        public string UserGuid = "";
        public string UserName = "";
        public string Password = "";
        public string DataBaseNumber = "";
        public bool HasError = false;

        public NetAccesser(string url, emLinkType linkType)
        {
            this.url = url;
            this.linkType = linkType;
        }

        /// <summary>
        /// 调用应用服务器
        /// </summary>
        public object DoPostBack(string service, string userGuid, string method, object param)
        {
            HasError = false;
            object[] answer;
            if (linkType == emLinkType.WindowsBase)
            {
                answer = new AppServer(url).Call(service, userGuid, method, param, DataBaseNumber);
            }
            else
            {
                BinaryFormatter objFormatter = new BinaryFormatter();
                MemoryStream objStream = new MemoryStream();
                objFormatter.Serialize(objStream, new object[] { service, userGuid, method, param, DataBaseNumber });
                byte[] result = new WebClient().UploadData(url, objStream.ToArray());
                answer = (object[])objFormatter.Deserialize(new MemoryStream(result));
            }
            HasError = (bool)answer[1];
            return answer[0];
        }
    }
}
