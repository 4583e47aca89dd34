/*
 * Checks that PitchData reads its values by position from an argument array, starting at the given
 * index, and parses them the same way on any current culture.
 */
using System.Globalization;
using Xunit;

/// <summary>
/// Reading a pitch from the command line.
/// </summary>
public class PitchDataTests
{
    [Fact]
    public void ReadsValuesByPositionAfterTheProgramPathAndDefaultsEachMissingOrUnparsableOne()
    {
        // Index 1 skips "9"; "oops" leaves StrikeZoneBot at its default and the missing fifth
        // value leaves Ay50 at its default.
        var pitch = new PitchData(new[] { "9", "3.5", "oops", "2.5" }, 1);

        Assert.Equal(3.5f, pitch.StrikeZoneTop);
        Assert.Equal(1.5298227f, pitch.StrikeZoneBot);
        Assert.Equal(2.5f, pitch.Ax50);
        Assert.Equal(25.071642f, pitch.Ay50);
        Assert.Equal(6.7237906f, pitch.Extension);
    }

    [Fact]
    public void ReadsADotAsTheDecimalSeparatorOnACommaDecimalLocale()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(3.43f, new PitchData(new[] { "9", "3.43" }, 1).StrikeZoneTop);
        }
        finally
        {
            // Restored in finally so the German culture cannot leak into later tests on this
            // thread.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
