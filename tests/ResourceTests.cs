/*
 * Loads the card UV table through CardUvDb, pointing Constant.CARD_RESOURCE_NAME at a chosen
 * resource, and checks that the shipped table covers all 52 cards inside the atlas. Short lines in
 * the table are logged and skipped. Separately, FontDB is checked to measure a string as the sum
 * of its glyph widths.
 */
using System.Linq;
using APP;
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using Xunit;

public class ResourceTests : GameTest
{
    static CardUvDb Load(string table)
    {
        // Load swaps a static that CardUvDb reads, so the finally block restores it even if
        // initCfg throws, and later tests see the shipped table.
        string shipped = Constant.CARD_RESOURCE_NAME;
        Constant.CARD_RESOURCE_NAME = table;
        try
        {
            CardUvDb db = new CardUvDb();
            db.initCfg();
            return db;
        }
        finally
        {
            Constant.CARD_RESOURCE_NAME = shipped;
        }
    }

    [Fact]
    public void ShippedCardTableGivesEveryCardAZoneInsideTheAtlas()
    {
        CardUvDb db = Load(Constant.CARD_RESOURCE_NAME);

        Assert.All(Enumerable.Range(0, 52), v =>
        {
            UVZone zone = db.GetCardUv(v);
            Assert.All(zone.getUVPoints(), p => Assert.InRange(p.x, 0f, 1f));
            Assert.All(zone.getUVPoints(), p => Assert.InRange(p.y, 0f, 1f));
            Assert.True(zone.width > 0 && zone.height > 0);
        });
        // 52 distinct bottom-left corners mean no two cards share a zone.
        Assert.Equal(52, Enumerable.Range(0, 52).Select(v => db.GetCardUv(v).bottomLeftPoint).Distinct().Count());
        // Value 52 is past the last card and gives null.
        Assert.Null(db.GetCardUv(52));
    }

    [Fact]
    public void ShortCardTableLinesAreLoggedAndSkipped()
    {
        // A short header line logs an error and leaves the table empty, so even card 0 is null.
        CardUvDb shortHeader = Load("CardUvShortHeader");
        Assert.Contains("ERR: Dong du lieu tham so dau tien", Said());
        Assert.Null(shortHeader.GetCardUv(0));

        // A short row drops only its own card, here 1, while cards 0 and 2 still load.
        CardUvDb shortRow = Load("CardUvShortRow");
        Assert.Contains("ERR: Dong du lieu cau hinh chua du tham so", Said());
        Assert.NotNull(shortRow.GetCardUv(0));
        Assert.Null(shortRow.GetCardUv(1));
        Assert.NotNull(shortRow.GetCardUv(2));
    }

    [Fact]
    public void ShippedFontMeasuresTheTimerByItsGlyphs()
    {
        FontDB font = new FontDB("FontUvCfg");

        float glyphs = "12:34".Sum(c => font.GetCharUvZone(c).width);
        Assert.Equal(glyphs, font.GetStringLengthUv("12:34"), 5);
        Assert.True(glyphs > 0);
        // A space is measured by the whitespace width, and a character missing from the table,
        // such as 'A', gives null.
        Assert.Equal(font.GetWhitespaceUvWidth(), font.GetStringLengthUv(" "), 5);
        Assert.True(font.GetWhitespaceUvWidth() > 0);
        Assert.Null(font.GetCharUvZone('A'));
    }
}
