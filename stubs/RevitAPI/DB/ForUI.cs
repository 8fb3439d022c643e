// Stand-in for the host's Revit API (not the host's code): types that only the UI stand-in's
// folder 014 refers to, with only the members it calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Color { }
    public class ExternalResourceLoadData { }
    public enum ExternalResourceUIBrowseResultType { }
    public class FabricationServiceButton { }
    public class FormatOptions { }
    public class ModelPath { }
    public class PointCloudInstance { }
    public class PointCloudType { }
    public class RevitLinkLoadResult { }
    public enum SectionType { }
    public class TableView { }
    public class Units { }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctFittingAndAccessoryData { }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeFittingAndAccessoryData { }
}

namespace Autodesk.Revit.Exceptions
{
    public partial class ArgumentException
    {
        public ArgumentException(FunctionId functionId, string message, string paramName) : base(message, paramName) { }
    }
    public partial class ArgumentNullException
    {
        public ArgumentNullException(FunctionId functionId, string paramName) : base(paramName) { }
    }
    public class FunctionId
    {
        /// <summary>Where in the host an exception was thrown: source file, line and function.</summary>
        public FunctionId(string file, int line, string function) { File = file; Line = line; Function = function; }
        public string File { get; }
        public int Line { get; }
        public string Function { get; }
    }
    public class InternalException : System.Exception
    {
        public InternalException(FunctionId functionId, string message) : base(message) { FunctionId = functionId; }
        public FunctionId FunctionId { get; }
    }
}
