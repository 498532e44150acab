using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Xunit;

namespace Display2DControls.Tests
{
    public class TitleControlTests
    {
        /// <summary>
        /// The leftmost and rightmost pixel of a colour within some rows.
        /// </summary>
        private static int[] Extent(Bitmap Image, Color Wanted, int Top, int Bottom)
        {
            // A colour that never appears leaves {int.MaxValue, -1}. The columns are scanned left
            // to right, so the last hit is the right edge. Hits at x 5 and 9 give {5, 9}.
            int[] extent = { int.MaxValue, -1 };
            for (int x = 0; x < Image.Width; x++)
            {
                if (TestDisplay.HasColor(Image, new Rectangle(x, Top, 1, Bottom - Top), Wanted))
                {
                    extent[0] = Math.Min(extent[0], x);
                    extent[1] = x;
                }
            }
            return extent;
        }

        [Fact]
        public void LegendShowsEachTitleInItsColourWithItsSignatureAndUnsavedGlyphs()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.ShowSecurityAttributes = true;
            control.ShowTooltipAsExtraLine = true;
            GeneralContinuousDataVector signed = TestDisplay.Flat("signed", 0.1);
            signed.SignatureObjectList.Add(new SignatureInfo(3, "Bad signature of the lab"));
            GeneralContinuousDataVector unchanged = new GeneralContinuousDataVector();
            unchanged.Title = "new";
            control.AddData(signed);
            control.AddData(unchanged);
            // The line height is rounded to the nearest pixel, so 13.8 becomes 14. Each legend row
            // is one line: the signed title, its tooltip, then the new title.
            int line = (int)(control.Font.GetHeight() + 0.5);

            Bitmap image = TestDisplay.Render(control, true);
            int[] signedTitle = Extent(image, control.ColorList[0], 0, line);
            int[] signedTooltip = Extent(image, control.ColorList[0], line, 2 * line);
            // The curve added last is looked for in the selected colour, not in its list colour.
            int[] newTitle = Extent(image, control.SelectedColor, 2 * line, 3 * line);

            // Both titles follow the signature glyph; the changed data also has the unsaved glyph.
            Assert.InRange(newTitle[0], 17, 24);
            Assert.InRange(signedTitle[0], 35, 42);
            // The line under the title tells the meaning of the signature.
            Assert.True(signedTooltip[1] > signedTitle[1] + 40);

            // A click on the last letters of a title after both glyphs selects its curve.
            control.ShowTooltipAsExtraLine = false;
            bool used;
            // The click reuses the position measured on the render with tooltip lines. The first
            // title keeps the top row either way. Aiming one pixel inside its right end puts the
            // click on its last letters.
            control.MouseDownEvent(TestDisplay.Mouse(signedTitle[1] - 1, line / 2), null, out used);
            control.MouseUpEvent(TestDisplay.Mouse(signedTitle[1] - 1, line / 2), null, out used);
            Assert.Same(signed, control.SelectedData);

            // With the tooltip lines shown, a click on the title under the line of the title before it selects its curve.
            control.ShowTooltipAsExtraLine = true;
            // The title's top row is found in the image, and the click goes half a line below it.
            // First throws if that colour never appears in the title's columns.
            int top = Enumerable.Range(0, image.Height).First(y => TestDisplay.HasColor(image, new Rectangle(newTitle[0], y, newTitle[1] - newTitle[0], 1), control.SelectedColor));
            control.MouseDownEvent(TestDisplay.Mouse(newTitle[1] - 1, top + line / 2), null, out used);
            control.MouseUpEvent(TestDisplay.Mouse(newTitle[1] - 1, top + line / 2), null, out used);
            Assert.Same(unchanged, control.SelectedData);
        }

        [Fact]
        public void TitlesThatDoNotFitGoIntoTheListOpenedByTheScrollButton()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector[] vectors = TestDisplay.AddFlatCurves(control, 8);

            TestDisplay.Render(control, true);
            // Single throws unless exactly one button exists, so the render must come first.
            Button scroll = control.Controls.OfType<Button>().Single();
            Assert.True(scroll.Visible);
            scroll.PerformClick();
            ComboBox list = control.Controls.OfType<ComboBox>().Single();
            Assert.True(list.Visible);
            Assert.Equal(8, list.Items.Count);

            // Entries follow the order the curves were added.
            list.SelectedIndex = 2;
            Assert.Same(vectors[2], control.SelectedData);

            // A hidden curve leaves the list: the entries after it stand one place earlier.
            control.SelectCurveByDataVector(vectors[1], true);
            control.HideSelectedCurve();
            Assert.Equal(7, list.Items.Count);
            list.SelectedIndex = 2;
            Assert.Same(vectors[3], control.SelectedData);
            control.SelectCurveByDataVector(vectors[5], true);
            Assert.Equal(4, list.SelectedIndex);

            // Adding to the selection, and taking the selection from the curves, keep every selected curve.
            control.SelectCurveByDataVector(vectors[6], false);
            control.SelectFromCurveSelect();
            // The order counts: the curve selected first comes first.
            Assert.Equal(new object[] { vectors[5], vectors[6] }, control.SelectedDataList);
        }
    }
}
