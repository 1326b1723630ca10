using System;
using System.Drawing;
using System.Windows.Forms;
using Midero.WinForms;
using Midero.WinForms.Dialogs.Login;

namespace MideroExample
{
    /// <summary>
    /// After a one-second splash, shows the image file named by the first argument in a
    /// WFPictureView with the Zone tool: drag on empty space to draw a zone. The button above it
    /// opens the login dialog and prints the connection string that it makes.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var splash = new Bitmap(320, 120);
            using (var g = Graphics.FromImage(splash))
            {
                g.Clear(Color.SteelBlue);
                g.DrawString("Midero.WinForms", new Font(FontFamily.GenericSansSerif, 20), Brushes.White, 20, 40);
            }
            WFSplash.Show(splash, 1000);

            var form = new Form { Text = args[0], ClientSize = new Size(640, 480) };
            var view = new WFPictureView { Dock = DockStyle.Fill, Image = Image.FromFile(args[0]), ToolType = ToolType.Zone };
            var login = new Button { Dock = DockStyle.Top, Text = "Połącz z bazą danych..." };
            login.Click += (s, e) =>
            {
                using (var dlg = new TLoginDlg())
                    if (dlg.ShowDialog(form) == DialogResult.OK)
                        Console.WriteLine(dlg.ConnectionString);
            };
            form.Controls.Add(view);
            form.Controls.Add(login);
            form.Shown += (s, e) => WFSplash.Hide();
            Application.Run(form);
        }
    }
}
