using System;
using zbarnet;

namespace ZBarExample
{
    /// <summary>
    /// Prints every barcode in the image file named by the first argument: type, text, location.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            using (Pix pix = Pix.FromFile(args[0]))
            using (ZBarScanner scanner = new ZBarScanner())
            {
                foreach (ZBarcode code in scanner.Scan(pix))
                    Console.WriteLine("{0}\t{1}\t{2}", ZBar.SymbolType(code.Type), code.Text, code.Location);
            }
        }
    }
}
