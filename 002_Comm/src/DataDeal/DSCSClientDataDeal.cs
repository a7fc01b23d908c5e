/*
 * Client proxy for a SOAP web service. Each method makes one document-style call through the
 * inherited Invoke, passing its arguments in declared order as the request parts. It then casts
 * element 0 of the returned array to its own result type, while the void methods ignore the
 * response. The class sets no Url itself, so callers assign the inherited Url before any call. The
 * calls cover version and configuration queries, login and token checks, collection and
 * immediate-task data, status reports, and a group of file-transfer calls that all take a handle.
 */
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Comm.DataDeal
{
    /// <summary>
    /// 采集服务器Web服务（WebServers/DSCSClientDataDeal.asmx）的客户端代理
    /// </summary>
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "DSCSClientDataDealSoap", Namespace = DSCSClientDataDeal.ServiceNamespace)]
    public class DSCSClientDataDeal : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used both as the SOAPAction prefix and as the request and response element namespace. It
        /// must match the service's namespace for the server to recognise the calls.
        /// </summary>
        public const string ServiceNamespace = "http://tempuri.org/";

        /// <summary>
        /// A call with no parameters passes an empty array. Index 0 of the result holds the
        /// service's return value.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetServerVersion", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string GetServerVersion()
        {
            return (string)this.Invoke("GetServerVersion", new object[0])[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "GetServerVersionXMLData", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public byte[] GetServerVersionXMLData()
        {
            return (byte[])this.Invoke("GetServerVersionXMLData", new object[0])[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "GetServerToday", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string GetServerToday()
        {
            return (string)this.Invoke("GetServerToday", new object[0])[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "GetConfig", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string GetConfig(string key)
        {
            return (string)this.Invoke("GetConfig", new object[] { key })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "Login", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string Login(string pzid, string password)
        {
            return (string)this.Invoke("Login", new object[] { pzid, password })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "CheckToken", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public bool CheckToken(string token)
        {
            return (bool)this.Invoke("CheckToken", new object[] { token })[0];
        }

        /// <summary>
        /// The DataSet returned by the service is cast directly, and its tables are whatever the
        /// server sends.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetCollectInfo", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public DataSet GetCollectInfo(string token, string pzid)
        {
            return (DataSet)this.Invoke("GetCollectInfo", new object[] { token, pzid })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "UpdateClientVersion", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void UpdateClientVersion(string token, string pzid, string version)
        {
            // No return value is read. A SOAP fault from the server still surfaces as an exception
            // thrown by Invoke.
            this.Invoke("UpdateClientVersion", new object[] { token, pzid, version });
        }

        [SoapDocumentMethod(ServiceNamespace + "UpdateDistributorCollectTime", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void UpdateDistributorCollectTime(string token, string pzid, string jxdm, string jxmc, string cjsj)
        {
            // All five strings travel as separate request parts in this order: token, pzid, jxdm,
            // jxmc, cjsj.
            this.Invoke("UpdateDistributorCollectTime", new object[] { token, pzid, jxdm, jxmc, cjsj });
        }

        [SoapDocumentMethod(ServiceNamespace + "GetImmediateTaskInfo", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public DataSet GetImmediateTaskInfo(string token, string pzid)
        {
            return (DataSet)this.Invoke("GetImmediateTaskInfo", new object[] { token, pzid })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "UpdateTaskStatus", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void UpdateTaskStatus(string token, string pzid, string fabh, string status)
        {
            this.Invoke("UpdateTaskStatus", new object[] { token, pzid, fabh, status });
        }

        [SoapDocumentMethod(ServiceNamespace + "BeginApplyForTransFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public bool BeginApplyForTransFile(string handle)
        {
            // The bool comes back exactly as the service sends it, and nothing here checks it
            // before other calls.
            return (bool)this.Invoke("BeginApplyForTransFile", new object[] { handle })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "CreateNewFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void CreateNewFile(string handle, string fileName)
        {
            this.Invoke("CreateNewFile", new object[] { handle, fileName });
        }

        [SoapDocumentMethod(ServiceNamespace + "AppendFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void AppendFile(string handle, byte[] data, int size, string fileName)
        {
            // The size is sent as its own part, independent of data.Length, so the server receives
            // both the whole array and the count.
            this.Invoke("AppendFile", new object[] { handle, data, size, fileName });
        }

        [SoapDocumentMethod(ServiceNamespace + "DeleteFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void DeleteFile(string handle, string fileName)
        {
            this.Invoke("DeleteFile", new object[] { handle, fileName });
        }

        [SoapDocumentMethod(ServiceNamespace + "RenameFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void RenameFile(string handle, string oldName, string newName)
        {
            this.Invoke("RenameFile", new object[] { handle, oldName, newName });
        }

        [SoapDocumentMethod(ServiceNamespace + "EndApplyForTransFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void EndApplyForTransFile(string handle)
        {
            this.Invoke("EndApplyForTransFile", new object[] { handle });
        }
    }
}
