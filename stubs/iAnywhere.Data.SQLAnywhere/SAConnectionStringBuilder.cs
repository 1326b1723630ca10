// Stand-in for SAP's SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere), which no package
// registry serves: the connection string builder, with the connection parameters that the login
// dialogs set. Each property reads and writes the key of its own name; an empty value removes it.
using System;
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    public sealed class SAConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string UserID { get => Get(nameof(UserID)); set => Set(nameof(UserID), value); }
        public string Password { get => Get(nameof(Password)); set => Set(nameof(Password), value); }
        public string NewPassword { get => Get(nameof(NewPassword)); set => Set(nameof(NewPassword), value); }
        public string Integrated { get => Get(nameof(Integrated)); set => Set(nameof(Integrated), value); }
        public string DataSourceName { get => Get(nameof(DataSourceName)); set => Set(nameof(DataSourceName), value); }
        public string FileDataSourceName { get => Get(nameof(FileDataSourceName)); set => Set(nameof(FileDataSourceName), value); }
        public string ServerName { get => Get(nameof(ServerName)); set => Set(nameof(ServerName), value); }
        public string StartLine { get => Get(nameof(StartLine)); set => Set(nameof(StartLine), value); }
        public string DatabaseName { get => Get(nameof(DatabaseName)); set => Set(nameof(DatabaseName), value); }
        public string DatabaseFile { get => Get(nameof(DatabaseFile)); set => Set(nameof(DatabaseFile), value); }
        public string DatabaseKey { get => Get(nameof(DatabaseKey)); set => Set(nameof(DatabaseKey), value); }
        public string AutoStart { get => Get(nameof(AutoStart)); set => Set(nameof(AutoStart), value); }
        public string AutoStop { get => Get(nameof(AutoStop)); set => Set(nameof(AutoStop), value); }
        public string CommLinks { get => Get(nameof(CommLinks)); set => Set(nameof(CommLinks), value); }
        public int LivenessTimeout { get => GetInt(nameof(LivenessTimeout)); set => Set(nameof(LivenessTimeout), value); }
        public int IdleTimeout { get => GetInt(nameof(IdleTimeout)); set => Set(nameof(IdleTimeout), value); }
        public int CommBufferSize { get => GetInt(nameof(CommBufferSize)); set => Set(nameof(CommBufferSize), value); }
        public string Compress { get => Get(nameof(Compress)); set => Set(nameof(Compress), value); }
        public string Encryption { get => Get(nameof(Encryption)); set => Set(nameof(Encryption), value); }
        public string ConnectionName { get => Get(nameof(ConnectionName)); set => Set(nameof(ConnectionName), value); }
        public string Charset { get => Get(nameof(Charset)); set => Set(nameof(Charset), value); }
        public string DisableMultiRowFetch { get => Get(nameof(DisableMultiRowFetch)); set => Set(nameof(DisableMultiRowFetch), value); }
        public string LogFile { get => Get(nameof(LogFile)); set => Set(nameof(LogFile), value); }

        private string Get(string key)
        {
            return TryGetValue(key, out object value) ? Convert.ToString(value) : string.Empty;
        }

        private int GetInt(string key)
        {
            return int.TryParse(Get(key), out int value) ? value : 0;
        }

        private void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(Convert.ToString(value)))
                Remove(key);
            else
                this[key] = value;
        }
    }
}
