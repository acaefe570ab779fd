/*
 * Hands out clients of the file transfer service.
 */
using PrilaRo.Mes.WebServer.StreamTransferService;

namespace PrilaRo.Mes.WebServer.Utilities
{
    /// <summary>
    /// 数据库服务器文件传输服务的客户端（地址见Web.config的StreamTransferEndpoint）
    /// </summary>
    public static class StreamTransferUtils
    {
        /// <summary>
        /// 每次取用新建客户端（流式传输的通道出错后不可再用）
        /// </summary>
        public static StreamTransferServiceClient Current
        {
            // Every access builds a new client from the endpoint configuration named
            // StreamTransferEndpoint; the caller owns and must close it.
            get { return new StreamTransferServiceClient("StreamTransferEndpoint"); }
        }
    }
}
