/*
 * Maps a System.Drawing.Printing.PaperKind value to a page size in device pixels for a given
 * horizontal and vertical resolution. Each known kind is listed with its physical width and
 * height, in inches or in millimetres. One of two local conversion lambdas then multiplies each
 * axis by its dots-per-inch value and truncates to whole pixels. The result is a Point whose X
 * holds the width and Y the height, so callers read it as a size rather than a location. Kinds
 * with no case, including Custom, yield Point.Empty.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace PDFiumWrapper
{
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly; it holds no state and exposes
    /// only the static lookup below.
    /// </summary>
    class PageSize
    {
        /// <summary>
        /// Returns the physical size of kind in pixels at dpiX and dpiY dots per inch, with the
        /// width in X and the height in Y. Nothing is validated: a zero resolution gives zero on
        /// that axis, and a negative one gives a negative size. The resolution comes from the
        /// caller, so the same kind yields different sizes on screen and on a printer.
        /// </summary>
        public static Point Dimensions(PaperKind kind,float dpiX,float dpiY)
        {
            // Closes over dpiX and dpiY, multiplying each inch value by the matching axis
            // resolution; the cast to int drops the fraction rather than rounding. Example:
            // Letter, 8.5 by 11 inches at 96 dpi, gives 816 by 1056, and at 300 dpi it gives 2550
            // by 3300.
            Func<double,double,Point> ConvertFromInches = (width,height)=>{
                return new Point(
                    (int) (width*dpiX),
                    (int) (height*dpiY));
            };
            // Divides millimetres by 25.4 to get inches before scaling, then truncates like the
            // inch version. Example: A4, 210 by 297 mm at 96 dpi, is 8.2677 by 11.6929 inches, so
            // 793.7 by 1122.5 pixels, truncated to 793 by 1122.
            Func<double, double, Point> ConvertFromMM = (width, height) => {
                return new Point(
                    (int) ((width/25.4)*dpiX),
                    (int) ((height/25.4)*dpiY));
            };
            // Starting value kept for any kind without a case below, so such kinds return a zero
            // width and height rather than throwing.
            var result = Point.Empty;
            // Every case only assigns result and breaks. The first argument is always the width
            // and the second the height, so a landscape kind is written with the larger number
            // first.
            switch (kind)
            {
                case PaperKind.Letter:
                    result = ConvertFromInches(8.5,11);
                    break;
                case PaperKind.Legal:
                    result = ConvertFromInches(8.50, 14);
                    break;
                // Metric sizes go through ConvertFromMM; A4, A4Small and A4Transverse all pass 210
                // by 297 mm, so they return equal results at any resolution.
                case PaperKind.A4:
                    result = ConvertFromMM(210, 297);
                    break;
                case PaperKind.CSheet:
                    result = ConvertFromInches(17, 22);
                    break;
                case PaperKind.DSheet:
                    result = ConvertFromInches(22, 34);
                    break;
                case PaperKind.ESheet:
                    result = ConvertFromInches(34, 44);
                    break;
                // LetterSmall and Note reuse Letter's 8.5 by 11 inches, so their results are
                // identical to Letter's.
                case PaperKind.LetterSmall:
                    result = ConvertFromInches(8.5, 11);
                    break;
                case PaperKind.Tabloid:
                    result = ConvertFromInches(11, 17);
                    break;
                // Ledger is Tabloid with the numbers swapped, giving a landscape result: 17 by 11
                // inches at 100 dpi gives 1700 by 1100.
                case PaperKind.Ledger:
                    result = ConvertFromInches(17, 11);
                    break;
                case PaperKind.Statement:
                    result = ConvertFromInches(5.5, 8.5);
                    break;
                case PaperKind.Executive:
                    result = ConvertFromInches(7.25, 10.5);
                    break;
                case PaperKind.A3:
                    result = ConvertFromMM(297, 420);
                    break;
                case PaperKind.A4Small:
                    result = ConvertFromMM(210, 297);
                    break;
                case PaperKind.A5:
                    result = ConvertFromMM(148, 210);
                    break;
                case PaperKind.B4:
                    result = ConvertFromMM(250, 353);
                    break;
                case PaperKind.B5:
                    result = ConvertFromMM(182, 257);
                    break;
                case PaperKind.Folio:
                    result = ConvertFromInches(8.5, 13);
                    break;
                case PaperKind.Quarto:
                    result = ConvertFromMM(215, 275);
                    break;
                case PaperKind.Standard10x14:
                    result = ConvertFromInches(10, 14);
                    break;
                case PaperKind.Standard11x17:
                    result = ConvertFromInches(11, 17);
                    break;
                case PaperKind.Note:
                    result = ConvertFromInches(8.5, 11);
                    break;
                case PaperKind.Number9Envelope:
                    // Fractional inch sizes are scaled before truncation, so the fraction is not
                    // lost early: 3.875 inches at 96 dpi is exactly 372 pixels, and 8.875 gives
                    // 852.
                    result = ConvertFromInches(3.875, 8.875);
                    break;
                case PaperKind.Number10Envelope:
                    result = ConvertFromInches(4.125, 9.5);
                    break;
                case PaperKind.Number11Envelope:
                    result = ConvertFromInches(4.5, 10.375);
                    break;
                case PaperKind.Number12Envelope:
                    result = ConvertFromInches(4.75, 11);
                    break;
                case PaperKind.Number14Envelope:
                    result = ConvertFromInches(5, 11.5);
                    break;
                case PaperKind.DLEnvelope:
                    result = ConvertFromMM(110, 220);
                    break;
                case PaperKind.C5Envelope:
                    result = ConvertFromMM(162, 229);
                    break;
                case PaperKind.C3Envelope:
                    result = ConvertFromMM(324, 458);
                    break;
                case PaperKind.C4Envelope:
                    result = ConvertFromMM(229, 324);
                    break;
                case PaperKind.C6Envelope:
                    result = ConvertFromMM(114, 162);
                    break;
                case PaperKind.C65Envelope:
                    result = ConvertFromMM(114, 229);
                    break;
                case PaperKind.B4Envelope:
                    result = ConvertFromMM(250, 353);
                    break;
                case PaperKind.B5Envelope:
                    result = ConvertFromMM(176, 250);
                    break;
                // The width of 176 mm is larger than the height of 125 mm, so this kind comes back
                // wider than tall.
                case PaperKind.B6Envelope:
                    result = ConvertFromMM(176, 125);
                    break;
                case PaperKind.ItalyEnvelope:
                    result = ConvertFromMM(110, 230);
                    break;
                case PaperKind.MonarchEnvelope:
                    result = ConvertFromInches(3.875, 7.5);
                    break;
                case PaperKind.PersonalEnvelope:
                    result = ConvertFromInches(3.625, 6.5);
                    break;
                case PaperKind.USStandardFanfold:
                    result = ConvertFromInches(14.875, 11);
                    break;
                case PaperKind.GermanStandardFanfold:
                    result = ConvertFromInches(8.5, 12);
                    break;
                case PaperKind.GermanLegalFanfold:
                    result = ConvertFromInches(8.5, 13);
                    break;
                case PaperKind.JapanesePostcard:
                    result = ConvertFromMM(100, 148);
                    break;
                case PaperKind.Standard9x11:
                    result = ConvertFromInches(9, 11);
                    break;
                case PaperKind.Standard10x11:
                    result = ConvertFromInches(10, 11);
                    break;
                case PaperKind.Standard15x11:
                    result = ConvertFromInches(15, 11);
                    break;
                case PaperKind.InviteEnvelope:
                    // The physical size is square, but the pixel result is square only when dpiX
                    // equals dpiY.
                    result = ConvertFromMM(220, 220);
                    break;
                case PaperKind.LetterExtra:
                    result = ConvertFromInches(9.275, 12);
                    break;
                case PaperKind.LegalExtra:
                    result = ConvertFromInches(9.275, 15);
                    break;
                case PaperKind.TabloidExtra:
                    result = ConvertFromInches(11.69, 18);
                    break;
                // A4Extra is given in inches rather than millimetres, so it goes through
                // ConvertFromInches even though the other A-series kinds are metric.
                case PaperKind.A4Extra:
                    result = ConvertFromInches(9.27, 12.69);
                    break;
                case PaperKind.LetterTransverse:
                    result = ConvertFromInches(8.275, 11);
                    break;
                case PaperKind.A4Transverse:
                    result = ConvertFromMM(210, 297);
                    break;
                case PaperKind.LetterExtraTransverse:
                    result = ConvertFromInches(9.275, 12);
                    break;
                case PaperKind.APlus:
                    result = ConvertFromMM(227, 356);
                    break;
                case PaperKind.BPlus:
                    result = ConvertFromMM(305, 487);
                    break;
                case PaperKind.LetterPlus:
                    result = ConvertFromInches(8.5, 12.69);
                    break;
                case PaperKind.A4Plus:
                    result = ConvertFromMM(210, 330);
                    break;
                case PaperKind.A5Transverse:
                    result = ConvertFromMM(148, 210);
                    break;
                case PaperKind.B5Transverse:
                    result = ConvertFromMM(182, 257);
                    break;
                case PaperKind.A3Extra:
                    result = ConvertFromMM(322, 445);
                    break;
                case PaperKind.A5Extra:
                    result = ConvertFromMM(174, 235);
                    break;
                case PaperKind.B5Extra:
                    result = ConvertFromMM(201, 276);
                    break;
                case PaperKind.A2:
                    result = ConvertFromMM(420, 594);
                    break;
                case PaperKind.A3Transverse:
                    result = ConvertFromMM(297, 420);
                    break;
                case PaperKind.A3ExtraTransverse:
                    result = ConvertFromMM(322, 445);
                    break;
                case PaperKind.JapaneseDoublePostcard:
                    result = ConvertFromMM(200, 148);
                    break;
                case PaperKind.A6:
                    result = ConvertFromMM(105, 148);
                    break;
                case PaperKind.JapaneseEnvelopeKakuNumber2:
                    result = ConvertFromMM(240, 332);
                    break;
                case PaperKind.JapaneseEnvelopeKakuNumber3:
                    result = ConvertFromMM(216, 277);
                    break;
                case PaperKind.JapaneseEnvelopeChouNumber3:
                    result = ConvertFromMM(120, 235);
                    break;
                case PaperKind.JapaneseEnvelopeChouNumber4:
                    result = ConvertFromMM(90, 205);
                    break;
                // Rotated kinds repeat the base size with width and height swapped; LetterRotated
                // at 96 dpi gives 1056 by 816, the reverse of Letter.
                case PaperKind.LetterRotated:
                    result = ConvertFromInches(11, 8.5);
                    break;
                case PaperKind.A3Rotated:
                    result = ConvertFromMM(420, 297);
                    break;
                case PaperKind.A4Rotated:
                    result = ConvertFromMM(297, 210);
                    break;
                case PaperKind.A5Rotated:
                    result = ConvertFromMM(210, 148);
                    break;
                case PaperKind.JapanesePostcardRotated:
                    result = ConvertFromMM(148, 100);
                    break;
                case PaperKind.JapaneseDoublePostcardRotated:
                    result = ConvertFromMM(148, 200);
                    break;
                case PaperKind.A6Rotated:
                    result = ConvertFromMM(148, 105);
                    break;
                case PaperKind.JapaneseEnvelopeKakuNumber2Rotated:
                    result = ConvertFromMM(332, 240);
                    break;
                case PaperKind.JapaneseEnvelopeKakuNumber3Rotated:
                    result = ConvertFromMM(277, 216);
                    break;
                case PaperKind.JapaneseEnvelopeChouNumber3Rotated:
                    result = ConvertFromMM(235, 120);
                    break;
                case PaperKind.JapaneseEnvelopeChouNumber4Rotated:
                    result = ConvertFromMM(205, 90);
                    break;
                case PaperKind.Standard12x11:
                    result = ConvertFromInches(12, 11);
                    break;
                case PaperKind.JapaneseEnvelopeYouNumber4:
                    result = ConvertFromMM(105, 235);
                    break;
                case PaperKind.JapaneseEnvelopeYouNumber4Rotated:
                    result = ConvertFromMM(235, 105);
                    break;
                // Custom has no fixed physical size here, so result stays Point.Empty and callers
                // asking for it get 0 by 0, which they have to handle themselves.
                case PaperKind.Custom:
                    break;
            }
            // Only a width and height come back; orientation is carried solely by which of X and Y
            // is larger.
            return result;
        }
    }
}
