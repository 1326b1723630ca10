// Stand-in for SAP's SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere), which no package
// registry serves: a command that the stand-in server runs. It accepts only
// SET TEMPORARY OPTION name='value', and fails with SAException -131 on anything else.
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace iAnywhere.Data.SQLAnywhere
{
    public sealed class SACommand : IDisposable
    {
        private static readonly Regex SetOption =
            new Regex(@"^\s*SET\s+TEMPORARY\s+OPTION\s+\w+\s*=\s*'[^']*'\s*$", RegexOptions.IgnoreCase);

        private readonly SAConnection connection;

        public SACommand(string commandText, SAConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public int ExecuteNonQuery()
        {
            if (connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            if (!SetOption.IsMatch(CommandText))
                throw new SAException(-131, "Syntax error near '" + CommandText + "'");
            return -1;
        }

        public void Dispose()
        {
        }
    }
}
