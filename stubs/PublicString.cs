// 替身：代替厂商框架 Ixtarix.Common 的 PublicString，只含本项目调用的成员。
namespace Ixtarix.Common
{
    /// <summary>
    /// 登录后的全局信息
    /// </summary>
    public static class PublicString
    {
        /// <summary>
        /// 本地应用服务器的会话号
        /// </summary>
        public static string UserGuid = "";

        /// <summary>
        /// 操作员信息
        /// </summary>
        public static OperatorData OperatorInfo = new OperatorData();

        /// <summary>
        /// 操作员信息:数据库类型
        /// </summary>
        public class OperatorData
        {
            public string DBType = "";
        }
    }
}
