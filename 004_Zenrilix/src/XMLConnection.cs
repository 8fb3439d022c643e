using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="XMLConnectionSoap", Namespace="http://www.welvidor.fi/TrafficDirector/")]
public class XMLConnection : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback GetVersionStringOperationCompleted;
    
    private System.Threading.SendOrPostCallback ExportProjectFileToXMLOperationCompleted;
    
    private System.Threading.SendOrPostCallback ExportProjectFileToXML_AllAttributesOperationCompleted;
    
    private System.Threading.SendOrPostCallback ExportToXMLOperationCompleted;
    
    private System.Threading.SendOrPostCallback CopyFileOperationCompleted;
    
    private System.Threading.SendOrPostCallback DeleteSessionOperationCompleted;
    
    private System.Threading.SendOrPostCallback MergeFilesOperationCompleted;
    
    private System.Threading.SendOrPostCallback DeviceDeleteByFileIDOperationCompleted;
    
    private System.Threading.SendOrPostCallback DeviceDeleteBySessionIDOperationCompleted;
    
    private System.Threading.SendOrPostCallback SaveSessionAsFileOperationCompleted;
    
    public event GetVersionStringCompletedEventHandler GetVersionStringCompleted;
    
    public event ExportProjectFileToXMLCompletedEventHandler ExportProjectFileToXMLCompleted;
    
    public event ExportProjectFileToXML_AllAttributesCompletedEventHandler ExportProjectFileToXML_AllAttributesCompleted;
    
    public event ExportToXMLCompletedEventHandler ExportToXMLCompleted;
    
    public event CopyFileCompletedEventHandler CopyFileCompleted;
    
    public event DeleteSessionCompletedEventHandler DeleteSessionCompleted;
    
    public event MergeFilesCompletedEventHandler MergeFilesCompleted;
    
    public event DeviceDeleteByFileIDCompletedEventHandler DeviceDeleteByFileIDCompleted;
    
    public event DeviceDeleteBySessionIDCompletedEventHandler DeviceDeleteBySessionIDCompleted;
    
    public event SaveSessionAsFileCompletedEventHandler SaveSessionAsFileCompleted;
    
    public XMLConnection() {
        this.Url = "http://proselect.example/proselect/XMLConnection.asmx";
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/GetVersionString", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string GetVersionString(string sessionId, string uid, string pwdHash) {
        object[] results = this.Invoke("GetVersionString", new object[] {
                    sessionId,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginGetVersionString(string sessionId, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetVersionString", new object[] {
                    sessionId,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndGetVersionString(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void GetVersionStringAsync(string sessionId, string uid, string pwdHash, object userState) {
        if ((this.GetVersionStringOperationCompleted == null)) {
            this.GetVersionStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionStringOperationCompleted);
        }
        this.InvokeAsync("GetVersionString", new object[] {
                    sessionId,
                    uid,
                    pwdHash}, this.GetVersionStringOperationCompleted, userState);
    }
    
    public void GetVersionStringAsync(string sessionId, string uid, string pwdHash) {
        this.GetVersionStringAsync(sessionId, uid, pwdHash, null);
    }
    
    private void OnGetVersionStringOperationCompleted(object arg) {
        if ((this.GetVersionStringCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetVersionStringCompleted(this, new GetVersionStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/ExportProjectFileToXML", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string ExportProjectFileToXML(string ProjectFileName, string SessionID, string uid, string pwdHash) {
        object[] results = this.Invoke("ExportProjectFileToXML", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginExportProjectFileToXML(string ProjectFileName, string SessionID, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("ExportProjectFileToXML", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndExportProjectFileToXML(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void ExportProjectFileToXMLAsync(string ProjectFileName, string SessionID, string uid, string pwdHash, object userState) {
        if ((this.ExportProjectFileToXMLOperationCompleted == null)) {
            this.ExportProjectFileToXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportProjectFileToXMLOperationCompleted);
        }
        this.InvokeAsync("ExportProjectFileToXML", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash}, this.ExportProjectFileToXMLOperationCompleted, userState);
    }
    
    public void ExportProjectFileToXMLAsync(string ProjectFileName, string SessionID, string uid, string pwdHash) {
        this.ExportProjectFileToXMLAsync(ProjectFileName, SessionID, uid, pwdHash, null);
    }
    
    private void OnExportProjectFileToXMLOperationCompleted(object arg) {
        if ((this.ExportProjectFileToXMLCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.ExportProjectFileToXMLCompleted(this, new ExportProjectFileToXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/ExportProjectFileToXML_AllAttributes", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string ExportProjectFileToXML_AllAttributes(string ProjectFileName, string SessionID, string uid, string pwdHash) {
        object[] results = this.Invoke("ExportProjectFileToXML_AllAttributes", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginExportProjectFileToXML_AllAttributes(string ProjectFileName, string SessionID, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("ExportProjectFileToXML_AllAttributes", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndExportProjectFileToXML_AllAttributes(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void ExportProjectFileToXML_AllAttributesAsync(string ProjectFileName, string SessionID, string uid, string pwdHash, object userState) {
        if ((this.ExportProjectFileToXML_AllAttributesOperationCompleted == null)) {
            this.ExportProjectFileToXML_AllAttributesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportProjectFileToXML_AllAttributesOperationCompleted);
        }
        this.InvokeAsync("ExportProjectFileToXML_AllAttributes", new object[] {
                    ProjectFileName,
                    SessionID,
                    uid,
                    pwdHash}, this.ExportProjectFileToXML_AllAttributesOperationCompleted, userState);
    }
    
    public void ExportProjectFileToXML_AllAttributesAsync(string ProjectFileName, string SessionID, string uid, string pwdHash) {
        this.ExportProjectFileToXML_AllAttributesAsync(ProjectFileName, SessionID, uid, pwdHash, null);
    }
    
    private void OnExportProjectFileToXML_AllAttributesOperationCompleted(object arg) {
        if ((this.ExportProjectFileToXML_AllAttributesCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.ExportProjectFileToXML_AllAttributesCompleted(this, new ExportProjectFileToXML_AllAttributesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/ExportToXML", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string ExportToXML(string SessionID, string SessionFileID, string FileID, string uid, string pwdHash) {
        object[] results = this.Invoke("ExportToXML", new object[] {
                    SessionID,
                    SessionFileID,
                    FileID,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginExportToXML(string SessionID, string SessionFileID, string FileID, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("ExportToXML", new object[] {
                    SessionID,
                    SessionFileID,
                    FileID,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndExportToXML(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void ExportToXMLAsync(string SessionID, string SessionFileID, string FileID, string uid, string pwdHash, object userState) {
        if ((this.ExportToXMLOperationCompleted == null)) {
            this.ExportToXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportToXMLOperationCompleted);
        }
        this.InvokeAsync("ExportToXML", new object[] {
                    SessionID,
                    SessionFileID,
                    FileID,
                    uid,
                    pwdHash}, this.ExportToXMLOperationCompleted, userState);
    }
    
    public void ExportToXMLAsync(string SessionID, string SessionFileID, string FileID, string uid, string pwdHash) {
        this.ExportToXMLAsync(SessionID, SessionFileID, FileID, uid, pwdHash, null);
    }
    
    private void OnExportToXMLOperationCompleted(object arg) {
        if ((this.ExportToXMLCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.ExportToXMLCompleted(this, new ExportToXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/CopyFile", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string CopyFile(string SessionID, string FileID, string NewFileID, string uid, string pwdHash) {
        object[] results = this.Invoke("CopyFile", new object[] {
                    SessionID,
                    FileID,
                    NewFileID,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginCopyFile(string SessionID, string FileID, string NewFileID, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("CopyFile", new object[] {
                    SessionID,
                    FileID,
                    NewFileID,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndCopyFile(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void CopyFileAsync(string SessionID, string FileID, string NewFileID, string uid, string pwdHash, object userState) {
        if ((this.CopyFileOperationCompleted == null)) {
            this.CopyFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCopyFileOperationCompleted);
        }
        this.InvokeAsync("CopyFile", new object[] {
                    SessionID,
                    FileID,
                    NewFileID,
                    uid,
                    pwdHash}, this.CopyFileOperationCompleted, userState);
    }
    
    public void CopyFileAsync(string SessionID, string FileID, string NewFileID, string uid, string pwdHash) {
        this.CopyFileAsync(SessionID, FileID, NewFileID, uid, pwdHash, null);
    }
    
    private void OnCopyFileOperationCompleted(object arg) {
        if ((this.CopyFileCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.CopyFileCompleted(this, new CopyFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/DeleteSession", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string DeleteSession(string SessionID, string uid, string pwdHash) {
        object[] results = this.Invoke("DeleteSession", new object[] {
                    SessionID,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginDeleteSession(string SessionID, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeleteSession", new object[] {
                    SessionID,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndDeleteSession(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void DeleteSessionAsync(string SessionID, string uid, string pwdHash, object userState) {
        if ((this.DeleteSessionOperationCompleted == null)) {
            this.DeleteSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSessionOperationCompleted);
        }
        this.InvokeAsync("DeleteSession", new object[] {
                    SessionID,
                    uid,
                    pwdHash}, this.DeleteSessionOperationCompleted, userState);
    }
    
    public void DeleteSessionAsync(string SessionID, string uid, string pwdHash) {
        this.DeleteSessionAsync(SessionID, uid, pwdHash, null);
    }
    
    private void OnDeleteSessionOperationCompleted(object arg) {
        if ((this.DeleteSessionCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.DeleteSessionCompleted(this, new DeleteSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/MergeFiles", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string MergeFiles(string OrigFileID, string SessionID, string UserName, string uid, string pwdHash) {
        object[] results = this.Invoke("MergeFiles", new object[] {
                    OrigFileID,
                    SessionID,
                    UserName,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginMergeFiles(string OrigFileID, string SessionID, string UserName, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("MergeFiles", new object[] {
                    OrigFileID,
                    SessionID,
                    UserName,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndMergeFiles(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void MergeFilesAsync(string OrigFileID, string SessionID, string UserName, string uid, string pwdHash, object userState) {
        if ((this.MergeFilesOperationCompleted == null)) {
            this.MergeFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMergeFilesOperationCompleted);
        }
        this.InvokeAsync("MergeFiles", new object[] {
                    OrigFileID,
                    SessionID,
                    UserName,
                    uid,
                    pwdHash}, this.MergeFilesOperationCompleted, userState);
    }
    
    public void MergeFilesAsync(string OrigFileID, string SessionID, string UserName, string uid, string pwdHash) {
        this.MergeFilesAsync(OrigFileID, SessionID, UserName, uid, pwdHash, null);
    }
    
    private void OnMergeFilesOperationCompleted(object arg) {
        if ((this.MergeFilesCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.MergeFilesCompleted(this, new MergeFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/DeviceDeleteByFileID", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string DeviceDeleteByFileID(string SessionID, string FileID, string HashID, string UserName, string uid, string pwdHash) {
        object[] results = this.Invoke("DeviceDeleteByFileID", new object[] {
                    SessionID,
                    FileID,
                    HashID,
                    UserName,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginDeviceDeleteByFileID(string SessionID, string FileID, string HashID, string UserName, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeviceDeleteByFileID", new object[] {
                    SessionID,
                    FileID,
                    HashID,
                    UserName,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndDeviceDeleteByFileID(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void DeviceDeleteByFileIDAsync(string SessionID, string FileID, string HashID, string UserName, string uid, string pwdHash, object userState) {
        if ((this.DeviceDeleteByFileIDOperationCompleted == null)) {
            this.DeviceDeleteByFileIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeviceDeleteByFileIDOperationCompleted);
        }
        this.InvokeAsync("DeviceDeleteByFileID", new object[] {
                    SessionID,
                    FileID,
                    HashID,
                    UserName,
                    uid,
                    pwdHash}, this.DeviceDeleteByFileIDOperationCompleted, userState);
    }
    
    public void DeviceDeleteByFileIDAsync(string SessionID, string FileID, string HashID, string UserName, string uid, string pwdHash) {
        this.DeviceDeleteByFileIDAsync(SessionID, FileID, HashID, UserName, uid, pwdHash, null);
    }
    
    private void OnDeviceDeleteByFileIDOperationCompleted(object arg) {
        if ((this.DeviceDeleteByFileIDCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.DeviceDeleteByFileIDCompleted(this, new DeviceDeleteByFileIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/DeviceDeleteBySessionID", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string DeviceDeleteBySessionID(string SessionID, string hashID, string UserName, string uid, string pwdHash) {
        object[] results = this.Invoke("DeviceDeleteBySessionID", new object[] {
                    SessionID,
                    hashID,
                    UserName,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginDeviceDeleteBySessionID(string SessionID, string hashID, string UserName, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeviceDeleteBySessionID", new object[] {
                    SessionID,
                    hashID,
                    UserName,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndDeviceDeleteBySessionID(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void DeviceDeleteBySessionIDAsync(string SessionID, string hashID, string UserName, string uid, string pwdHash, object userState) {
        if ((this.DeviceDeleteBySessionIDOperationCompleted == null)) {
            this.DeviceDeleteBySessionIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeviceDeleteBySessionIDOperationCompleted);
        }
        this.InvokeAsync("DeviceDeleteBySessionID", new object[] {
                    SessionID,
                    hashID,
                    UserName,
                    uid,
                    pwdHash}, this.DeviceDeleteBySessionIDOperationCompleted, userState);
    }
    
    public void DeviceDeleteBySessionIDAsync(string SessionID, string hashID, string UserName, string uid, string pwdHash) {
        this.DeviceDeleteBySessionIDAsync(SessionID, hashID, UserName, uid, pwdHash, null);
    }
    
    private void OnDeviceDeleteBySessionIDOperationCompleted(object arg) {
        if ((this.DeviceDeleteBySessionIDCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.DeviceDeleteBySessionIDCompleted(this, new DeviceDeleteBySessionIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.welvidor.fi/TrafficDirector/SaveSessionAsFile", RequestNamespace="http://www.welvidor.fi/TrafficDirector/", ResponseNamespace="http://www.welvidor.fi/TrafficDirector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string SaveSessionAsFile(string SessionID, string FileName, string uid, string pwdHash) {
        object[] results = this.Invoke("SaveSessionAsFile", new object[] {
                    SessionID,
                    FileName,
                    uid,
                    pwdHash});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginSaveSessionAsFile(string SessionID, string FileName, string uid, string pwdHash, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("SaveSessionAsFile", new object[] {
                    SessionID,
                    FileName,
                    uid,
                    pwdHash}, callback, asyncState);
    }
    
    public string EndSaveSessionAsFile(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void SaveSessionAsFileAsync(string SessionID, string FileName, string uid, string pwdHash, object userState) {
        if ((this.SaveSessionAsFileOperationCompleted == null)) {
            this.SaveSessionAsFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSessionAsFileOperationCompleted);
        }
        this.InvokeAsync("SaveSessionAsFile", new object[] {
                    SessionID,
                    FileName,
                    uid,
                    pwdHash}, this.SaveSessionAsFileOperationCompleted, userState);
    }
    
    public void SaveSessionAsFileAsync(string SessionID, string FileName, string uid, string pwdHash) {
        this.SaveSessionAsFileAsync(SessionID, FileName, uid, pwdHash, null);
    }
    
    private void OnSaveSessionAsFileOperationCompleted(object arg) {
        if ((this.SaveSessionAsFileCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SaveSessionAsFileCompleted(this, new SaveSessionAsFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}
