// Stand-in for SAP's SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere), which no package
// registry serves: the error of the stand-in server, with its native error code.
using System;

namespace iAnywhere.Data.SQLAnywhere
{
    public sealed class SAException : Exception
    {
        public SAException(int nativeError, string message) : base(message)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; }
    }
}
