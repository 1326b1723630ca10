// Stand-in for SAP's SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere), which no package
// registry serves, together with the database server behind it. The server keeps its users in the
// database file that the connection names (DatabaseFile), one "user:password" line each, with
// ":expired" after a password that has expired. Open fails with SAException -83 when that file is
// missing, -103 for an unknown user or a wrong password, and -1152 for an expired password unless
// NewPassword is given, which then replaces it. With Integrated=Yes the user is the OS user, and
// no password is asked.
using System;
using System.Data;
using System.IO;

namespace iAnywhere.Data.SQLAnywhere
{
    public sealed class SAConnection : IDisposable
    {
        public string ConnectionString { get; set; }

        public ConnectionState State { get; private set; } = ConnectionState.Closed;

        public void Open()
        {
            var csb = new SAConnectionStringBuilder { ConnectionString = ConnectionString };
            string file = csb.DatabaseFile;
            if (file.Length == 0 || !File.Exists(file))
                throw new SAException(-83, "Specified database not found");

            bool integrated = csb.Integrated.Equals("Yes", StringComparison.OrdinalIgnoreCase);
            string user = integrated ? Environment.UserName : csb.UserID;
            string[] lines = File.ReadAllLines(file);
            int i = Array.FindIndex(lines, line => line.Split(':')[0] == user);
            string[] fields = i < 0 ? null : lines[i].Split(':');
            if (fields == null || !integrated && fields[1] != csb.Password)
                throw new SAException(-103, "Invalid user ID or password");

            if (fields.Length > 2 && fields[2] == "expired")
            {
                if (csb.NewPassword.Length == 0)
                    throw new SAException(-1152, "Password has expired");
                lines[i] = user + ":" + csb.NewPassword;
                File.WriteAllLines(file, lines);
            }
            State = ConnectionState.Open;
        }

        public void Dispose()
        {
            State = ConnectionState.Closed;
        }
    }
}
