/*
 * Drives the login dialogs, the pages that write SQL Anywhere connection parameters, and a small
 * file-based database through SAConnection. Fixture files in a temporary folder serve as the ODBC
 * sources, the DSN file, the certificate and the databases. Each database file is a list of
 * user:password lines with an optional third field. Modal dialogs are handled by scheduling
 * actions with UI.Later and UI.When before ShowDialog or before the click that opens them, while
 * MessageBoxes closes each message box and keeps its text for the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using iAnywhere.Data.SQLAnywhere;
using Midero.WinForms.Dialogs.Login;
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "midero-login-tests");
        private static readonly string FileDsn = Path.Combine(Dir, "plik.dsn");
        private static readonly string Certificate = Path.Combine(Dir, "ca.pem");
        private static readonly string KadryDb = Path.Combine(Dir, "kadry.db");
        /// <summary>
        /// This text is shown on a failed connection, with the server's reason after a blank line,
        /// as the first login test checks.
        /// </summary>
        private const string ErrConnect = "Nie można połączyć się z bazą danych.";

        /// <summary>
        /// unixODBC reads ODBCSYSINI once, so the system data sources are set up before the first
        /// TabLogin lists them.
        /// </summary>
        static LoginTests()
        {
            Directory.CreateDirectory(Dir);
            // The two sources use different drivers, so the listing test can show that only the
            // SQL Anywhere one is offered. Each source gives a UID that the login page falls back
            // to.
            File.WriteAllText(Path.Combine(Dir, "odbc.ini"),
                "[Kadry]\nDriver=SQL Anywhere 11\nUID=kadry\n\n[Magazyn]\nDriver=PostgreSQL Unicode\nUID=mag\n");
            File.WriteAllText(FileDsn, "[ODBC]\nDRIVER=SQL Anywhere 11\nUID=plik\n");
            // The certificate and database files are empty; they only need to exist so they can be
            // picked in the file dialogs.
            File.WriteAllText(Certificate, "");
            File.WriteAllText(KadryDb, "");
            Environment.SetEnvironmentVariable("ODBCSYSINI", Dir);
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls and takes the first match. A missing name throws
            // instead of returning null.
            return (T)root.Controls.Find(name, true)[0];
        }

        private static string Database(string users)
        {
            // A new file per call keeps each test's user list apart, which matters because one
            // test rewrites its file.
            string file = Path.Combine(Dir, Guid.NewGuid() + ".db");
            File.WriteAllText(file, users);
            return file;
        }

        /// <summary>
        /// Answers the file dialog titled title with path, and gives back the filters it offered.
        /// </summary>
        private static List<string> PickFile(string title, string path)
        {
            var filters = new List<string>();
            // The handler runs later from the message loop, so the returned list stays empty until
            // the dialog has been shown and answered. Callers read it only after that.
            UI.When(f => f.Text == title, f =>
            {
                // The file name box stands above the box of file types, and both below the
                // folder box, which is a ComboBox of another type.
                var combos = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).ToList();
                filters.AddRange(combos[1].Items.Cast<object>().Select(o => o.ToString()));
                combos[0].Text = path;
                // Clicking Open accepts the typed path and closes the dialog, which returns
                // control to the click that opened it.
                f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            });
            return filters;
        }

        [Fact]
        public void LoginOpensTheDatabaseAndShowsTheServersReason()
        {
            string db = Database("dba:sql\n");
            using (var boxes = new MessageBoxes())
            using (var dlg = new TLoginDlg())
            {
                Find<TextBox>(dlg.page1, "edit1").Text = "dba";
                Find<TextBox>(dlg.page1, "edit2").Text = "zle";
                Find<TextBox>(dlg.page2, "edit4").Text = db;
                bool open = false;
                // Runs once ShowDialog has started its loop. The first click, with a wrong
                // password, must leave the dialog open while MessageBoxes closes the error box.
                // The second click, with the right password, closes the dialog with OK.
                UI.Later(() =>
                {
                    dlg.btnOK.PerformClick();
                    open = dlg.Visible;
                    Find<TextBox>(dlg.page1, "edit2").Text = "sql";
                    dlg.btnOK.PerformClick();
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.True(open);
                // Exactly one message was shown: the fixed text, a blank line and the server's
                // reason.
                Assert.Equal(new[] { ErrConnect + Environment.NewLine + Environment.NewLine + "Invalid user ID or password" }, boxes.Texts);
                // Parameters appear in the order user, password, database file.
                Assert.Equal("UserID=dba;Password=sql;DatabaseFile=" + db, dlg.ConnectionString);
                Assert.NotNull(dlg.Icon);
            }
        }

        [Fact]
        public void ExpiredPasswordIsReplacedThroughTPwdDlg()
        {
            string db = Database("dba:sql\nola:stare:expired\n");
            using (var boxes = new MessageBoxes())
            using (var dlg = new TLoginDlg())
            {
                Find<TextBox>(dlg.page1, "edit1").Text = "ola";
                Find<TextBox>(dlg.page1, "edit2").Text = "stare";
                Find<TextBox>(dlg.page2, "edit4").Text = db;
                bool openAfterCancel = false;
                var seen = new List<string>();
                UI.Later(() =>
                {
                    // Each When is registered before its click because PerformClick does not
                    // return while the modal TPwdDlg is open; the timer fires inside that dialog's
                    // loop.
                    UI.When(f => f is TPwdDlg, f => ((TPwdDlg)f).btnCancel.PerformClick());
                    dlg.btnOK.PerformClick();
                    // Cancelling the password change must keep the login dialog open without a
                    // message, which the final count of two messages confirms.
                    openAfterCancel = dlg.Visible;
                    UI.When(f => f is TPwdDlg, f =>
                    {
                        var pwd = (TPwdDlg)f;
                        seen.Add(pwd.Text + "|" + pwd.UserID + "|" + Find<Label>(pwd, "label0").Text);
                        // There are three OK clicks. The first, with empty fields, and the second,
                        // with differing entries, each give one message and leave the dialog open.
                        // The third, with matching entries, closes it.
                        pwd.btnOK.PerformClick();
                        Find<TextBox>(pwd, "edit1").Text = "nowe";
                        Find<TextBox>(pwd, "edit2").Text = "inne";
                        pwd.btnOK.PerformClick();
                        Find<TextBox>(pwd, "edit2").Text = "nowe";
                        pwd.btnOK.PerformClick();
                    });
                    dlg.btnOK.PerformClick();
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.True(openAfterCancel);
                Assert.Equal(new[] { "Zmiana hasła|ola|Hasło wygasło. Podaj nowe hasło." }, seen);
                Assert.Equal(new[] { "Hasło nie może być puste.", "Hasła nie są zgodne." }, boxes.Texts);
                // The connection string keeps the old password and adds NewPassword. Afterwards
                // the file holds the new password without the expired marker.
                Assert.Equal("UserID=ola;Password=stare;DatabaseFile=" + db + ";NewPassword=nowe", dlg.ConnectionString, ignoreCase: true);
                Assert.Equal(new[] { "dba:sql", "ola:nowe" }, File.ReadAllLines(db));
            }
        }

        [Fact]
        public void StandInServerRules()
        {
            // The current OS user is listed so that an integrated login can succeed.
            string db = Database("dba:sql\n" + Environment.UserName + ":x\n");
            Func<string, int> open = cs =>
            {
                try
                {
                    using (var con = new SAConnection { ConnectionString = cs })
                        con.Open();
                    return 0;
                }
                catch (SAException ex)
                {
                    return ex.NativeError;
                }
            };
            // Native error codes: -83 for a missing database file, -103 for an unknown user, and 0
            // when the open succeeds.
            Assert.Equal(-83, open("UserID=dba;Password=sql;DatabaseFile=" + db + ".missing"));
            Assert.Equal(-103, open("UserID=nikt;Password=sql;DatabaseFile=" + db));
            Assert.Equal(0, open("Integrated=Yes;DatabaseFile=" + db));
            using (var con = new SAConnection { ConnectionString = "UserID=dba;Password=sql;DatabaseFile=" + db })
            using (var cmd = new SACommand("SET TEMPORARY OPTION BLOCKING='Off'", con))
            {
                // A command on an unopened connection throws InvalidOperationException. Once the
                // connection is open the option statement runs, while dropping the users table
                // fails with -131.
                Assert.Throws<InvalidOperationException>(() => cmd.ExecuteNonQuery());
                con.Open();
                cmd.ExecuteNonQuery();
                cmd.CommandText = "DROP TABLE users";
                Assert.Equal(-131, Assert.Throws<SAException>(() => cmd.ExecuteNonQuery()).NativeError);
            }
        }

        [Fact]
        public void PagesWriteTheirParameters()
        {
            var csb = new SAConnectionStringBuilder();
            using (var page = new TabLogin())
            {
                // With radio1 checked, the login page writes only Integrated=Yes and the source
                // name.
                Find<RadioButton>(page, "radio1").Checked = true;
                page.ODBCSource = "Kadry";
                page.Connection(csb);
                Assert.Equal("Integrated=Yes;DataSourceName=Kadry", csb.ConnectionString);
            }

            csb = new SAConnectionStringBuilder();
            using (var page = new TabDatabase())
            {
                // With check1 cleared, only the database name is written. After a start line is
                // set and check2 cleared, AutoStart and AutoStop are written as No beside it, and
                // reusing the builder does not repeat DatabaseName.
                Find<CheckBox>(page, "check1").Checked = false;
                Find<TextBox>(page, "edit3").Text = "kadry";
                page.Connection(csb);
                Assert.Equal("DatabaseName=kadry", csb.ConnectionString);
                Find<TextBox>(page, "edit2").Text = "dbsrv17";
                Find<CheckBox>(page, "check2").Checked = false;
                page.Connection(csb);
                Assert.Equal("DatabaseName=kadry;AutoStart=No;AutoStop=No;StartLine=dbsrv17", csb.ConnectionString);
            }

            csb = new SAConnectionStringBuilder();
            using (var page = new TabNetwork())
            {
                // With check1 cleared, the value in edit2 is not written and only the simple
                // encryption choice appears. The same value shows up as LivenessTimeout once
                // check1 is set.
                Find<NumericUpDown>(page, "edit2").Value = 60;
                Find<RadioButton>(page, "radio2").Checked = true;
                page.Connection(csb);
                Assert.Equal("Encryption=Simple", csb.ConnectionString);

                csb = new SAConnectionStringBuilder();
                Find<CheckBox>(page, "check1").Checked = true;
                Find<TextBox>(page, "edit1").Text = "host=srv";
                Find<NumericUpDown>(page, "edit4").Value = 4096;
                Find<CheckBox>(page, "check3").Checked = true;
                Find<RadioButton>(page, "radio3").Checked = true;
                Find<TextBox>(page, "edit5").Text = "tls_type=rsa;fips=0";
                page.Connection(csb);
                // The edit1 text is wrapped in tcpip(...) with shmem appended, and no IdleTimeout
                // key is written.
                Assert.Equal("tcpip(host=srv),shmem", csb.CommLinks);
                Assert.Equal(60, csb.LivenessTimeout);
                Assert.False(csb.ContainsKey("IdleTimeout"));
                Assert.Equal(4096, csb.CommBufferSize);
                Assert.Equal("Yes", csb.Compress);
                Assert.Equal("TLS(tls_type=rsa;fips=0)", csb.Encryption);

                // Clearing check1 moves the encryption choice back to radio1.
                Find<CheckBox>(page, "check1").Checked = false;
                Assert.True(Find<RadioButton>(page, "radio1").Checked);
            }

            csb = new SAConnectionStringBuilder();
            using (var page = new TabAdvanced())
            {
                Find<TextBox>(page, "edit1").Text = "Raporty";
                Find<CheckBox>(page, "check1").Checked = false;
                Find<TextBox>(page, "edit3").Text = "con.log";
                Find<TextBox>(page, "edit4").Text = "Extra=1";
                // Clearing check1 writes DisableMultiRowFetch=Yes, and the edit4 text is appended
                // as extra parameters. The log file name stays out until check2 is set. The
                // comparison ignores case.
                page.Connection(csb);
                Assert.Equal("ConnectionName=Raporty;DisableMultiRowFetch=Yes;Extra=1", csb.ConnectionString, ignoreCase: true);
                Find<CheckBox>(page, "check2").Checked = true;
                page.Connection(csb);
                Assert.Equal("con.log", csb.LogFile);
            }
        }

        [Fact]
        public void LoginListsSqlAnywhereSourcesAndFallsBackToTheirUser()
        {
            using (var page = new TabLogin())
            {
                var combo = Find<ComboBox>(page, "combo1");
                // The list starts with a placeholder entry and holds only the source with the SQL
                // Anywhere driver, not the PostgreSQL one.
                Assert.Equal(new[] { "(brak)", "Kadry" }, combo.Items.Cast<string>());
                // With nothing entered, the user name is empty. It falls back to the selected
                // source's UID; with the placeholder selected and a DSN file path given, it falls
                // back to the file's UID. A typed name takes the place of either.
                Assert.Equal("", page.UserID);
                page.ODBCSource = "Kadry";
                Assert.Equal("kadry", page.UserID);
                combo.SelectedIndex = 0;
                Find<TextBox>(page, "edit3").Text = FileDsn;
                Assert.Equal("plik", page.UserID);
                Find<TextBox>(page, "edit1").Text = "jan";
                Assert.Equal("jan", page.UserID);
            }
        }

        [Fact]
        public void TlsStringAndFilePickers()
        {
            using (var dlg = new TLSDlg())
            {
                // With nothing set, only the key type and the FIPS flag are written.
                Assert.Equal("tls_type=rsa;fips=0", dlg.ToString());
                List<string> filters = null;
                UI.Later(() =>
                {
                    // This is registered before the button click, which blocks while the file
                    // dialog is modal.
                    filters = PickFile("Wybierz plik zaufanych certyfikatów", Certificate);
                    Find<Button>(dlg, "button1").PerformClick();
                    // Surrounding spaces are trimmed from the certificate name, and check1 turns
                    // FIPS on.
                    Find<TextBox>(dlg, "edit4").Text = " srv ";
                    Find<CheckBox>(dlg, "check1").Checked = true;
                    dlg.btnOK.PerformClick();
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.Equal("Certyfikaty (*.crt;*.pem)", filters[0]);
                Assert.Equal("trusted_certificates=" + Certificate + ";certificate_name=srv;tls_type=rsa;fips=1", dlg.ToString());
                // Switching to the second key type writes ecc and fips=0 even though check1 is
                // still set.
                Find<RadioButton>(dlg, "radio2").Checked = true;
                Assert.Equal("trusted_certificates=" + Certificate + ";certificate_name=srv;tls_type=ecc;fips=0", dlg.ToString());
            }

            using (var dlg = new TLoginDlg())
            {
                List<string> dsn = null, db = null;
                UI.Later(() =>
                {
                    dsn = PickFile("Wybierz plik DSN", FileDsn);
                    Find<Button>(dlg.page1, "button1").PerformClick();
                    ((TabControl)dlg.page2.Parent.Parent).SelectedTab = (TabPage)dlg.page2.Parent;
                    db = PickFile("Wybierz plik bazy danych", KadryDb);
                    // The database tab is selected first because PerformClick acts only on a
                    // button that can be selected, which needs its tab page shown.
                    Find<Button>(dlg.page2, "button1").PerformClick();
                    dlg.btnCancel.PerformClick();
                });
                // Cancel closes the dialog. Its result is not checked, only the paths the pickers
                // wrote.
                dlg.ShowDialog();
                Assert.Equal("Pliki DSN (*.dsn)", dsn[0]);
                Assert.Equal(FileDsn, Find<TextBox>(dlg.page1, "edit3").Text);
                Assert.Equal("Bazy danych (*.db)", db[0]);
                Assert.Equal(KadryDb, Find<TextBox>(dlg.page2, "edit4").Text);
            }
        }
    }
}
