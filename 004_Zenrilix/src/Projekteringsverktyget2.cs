[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public class GetVersionStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal GetVersionStringCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
public class ExportProjectFileToXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal ExportProjectFileToXMLCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public class ExportProjectFileToXML_AllAttributesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal ExportProjectFileToXML_AllAttributesCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.ComponentModel.DesignerCategory("code")]
public class ExportToXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal ExportToXMLCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
public class CopyFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal CopyFileCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
public class DeleteSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal DeleteSessionCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public class MergeFilesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal MergeFilesCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public class DeviceDeleteByFileIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal DeviceDeleteByFileIDCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
public class DeviceDeleteBySessionIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal DeviceDeleteBySessionIDCompletedEventArgs(object[] results,
            System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
public class SaveSessionAsFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{

    private object[] results;

    internal SaveSessionAsFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled,
            object userState) :
            base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public string Result
    {
        get
        {
            this.RaiseExceptionIfNecessary();
            return ((string)(results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void CopyFileCompletedEventHandler(object sender, CopyFileCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void DeleteSessionCompletedEventHandler(object sender, DeleteSessionCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void DeviceDeleteByFileIDCompletedEventHandler(object sender, DeviceDeleteByFileIDCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void DeviceDeleteBySessionIDCompletedEventHandler(object sender, DeviceDeleteBySessionIDCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void ExportProjectFileToXMLCompletedEventHandler(object sender, ExportProjectFileToXMLCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void ExportProjectFileToXML_AllAttributesCompletedEventHandler(object sender, ExportProjectFileToXML_AllAttributesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void ExportToXMLCompletedEventHandler(object sender, ExportToXMLCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void GetVersionStringCompletedEventHandler(object sender, GetVersionStringCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void MergeFilesCompletedEventHandler(object sender, MergeFilesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.3038")]
public delegate void SaveSessionAsFileCompletedEventHandler(object sender, SaveSessionAsFileCompletedEventArgs e);
