/*
 * Maps a true binding value to bold text and false to normal weight, through the MaterialDesign
 * boolean converter base.
 */
using MaterialDesignThemes.Wpf.Converters;
using System.Windows;

namespace QuaveLin.UI.DiagnosticScans
{
    public sealed class BoolToFontWeightConverter : BooleanConverter<FontWeight>
    {
        public BoolToFontWeightConverter() : base(FontWeights.Bold, FontWeights.Normal) { }
    }
}
