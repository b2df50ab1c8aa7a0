/*
 * Taps the scene buttons through GameTest and checks what the host prints for audio, ads, sharing
 * and the app, along with dialog depths, the board and the timer. A dialog is shown by moving it
 * more than one unit in front of HD1 in z and hidden by putting it back behind. Tests call Said()
 * before the step under test to throw away earlier output, so Contains and Count see only that
 * step's lines.
 */
using System.Linq;
using System.Text.RegularExpressions;
using APP;
using Facebook;
using UnityEngine;
using Xunit;

public class SceneButtonTests : GameTest
{
    /// <summary>
    /// Counts literal occurrences; Escape keeps the brackets in log lines from being read as a
    /// regex class.
    /// </summary>
    static int Count(string said, string line)
    {
        return Regex.Matches(said, Regex.Escape(line)).Count;
    }

    [Fact]
    public void ResetDealsAnewRestartsTheTimerAndShowsAnInterstitial()
    {
        StartGame();
        Host.Handle("wait 2");
        // The whole card order before the reset, compared with the order after it to show a new
        // deal.
        string before = string.Join(",", Holders().SelectMany(h => h));
        Said();

        Tap("b_reset");

        string said = Said();
        Assert.Contains("[audio] play au_tap", said);
        Assert.Contains("[ads] startapp show", said);
        Assert.NotEqual(before, string.Join(",", Holders().SelectMany(h => h)));
        for (int i = 0; i < 8; i++)
        {
            AssertStacked(i, Constant.CARD_LAYER_STEP_Y_OPEN);
        }
        // The timer restarts; 0.1 leaves room for the frame that handles the tap.
        Assert.InRange(BoardData.Instance.Timer, 0f, 0.1f);
    }

    [Fact]
    public void WinnerDialogSharesTheScreenThenReplays()
    {
        SaveBoardBeforeWin();
        StartGame();
        Drag(48, "HD13");
        // Logged out, so sharing must log in first.
        FB.IsLoggedIn = false;
        Said();

        Tap("b_share_win_touch");
        string said = Said();
        Assert.Contains("[fb] login", said);
        // The screenshot post must report a positive byte count: the regex accepts no zero or
        // leading zero.
        Assert.Matches(@"\[fb\] api POST me/photos image=barcrawling.png \([1-9][0-9]* bytes\) name=Just play", said);

        Tap("b_replay_touch");
        Assert.Contains("[ads] startapp show", Said());
        // Replay hides the dialog behind HD1 and deals all 52 cards over the 8 columns.
        Assert.True(At(Constant.WINNER_DIALOG_NAME).z > At("HD1").z);
        Assert.Equal(52, Enumerable.Range(0, 8).Sum(i => BoardData.Instance.getHolderData(i).Count));
        AssertStacked(0, Constant.CARD_LAYER_STEP_Y_OPEN);
        Host.Handle("wait 1");
        // The timer counts from the replay, so one second later it reads about 1.
        Assert.InRange(BoardData.Instance.Timer, 0.9f, 1.2f);
    }

    [Fact]
    public void RateDialogOpensTheMarketOrCloses()
    {
        StartGame();
        float hidden = At(Constant.RATE_DIALOG_NAME).z;

        Tap("b_rate");
        Assert.True(At(Constant.RATE_DIALOG_NAME).z < At("HD1").z - 1f);
        Tap("b_market");
        // The market tap both opens the link and sends the dialog back to its hidden depth.
        Assert.Contains("[app] open " + Constant.MARKET_LINK_PLAY, Said());
        Assert.Equal(hidden, At(Constant.RATE_DIALOG_NAME).z);

        Tap("b_rate");
        Tap("b_close_touch");
        Assert.Equal(hidden, At(Constant.RATE_DIALOG_NAME).z);
        // Closing opens nothing.
        Assert.DoesNotContain("[app] open", Said());
    }

    [Fact]
    public void QuitDialogTakesTheTouchesUntilHidden()
    {
        StartGame();
        int top = BoardData.Instance.getHolderData(0).Last();

        Tap("b_quit");
        Assert.True(At(Constant.QUIT_DIALOG_NAME).z < At("HD1").z - 1f);
        Said();
        // While the quit dialog is up, a tap on the top card does not reach the board, so no
        // au_wrong is printed.
        Touch("down", ScreenOf("" + top));
        Touch("up", ScreenOf("" + top));
        Assert.DoesNotContain("au_wrong", Said());

        Tap("b_cancel_touch");
        Assert.True(At(Constant.QUIT_DIALOG_NAME).z > At("HD1").z);
        Touch("down", ScreenOf("" + top));
        Touch("up", ScreenOf("" + top));
        // Once the dialog is hidden, the same tap reaches the card, and with no move it plays
        // au_wrong.
        Assert.Contains("[audio] play au_wrong", Said());
    }

    [Fact]
    public void ShareAppLogsInThenPostsTheStoreLink()
    {
        StartGame();
        FB.IsLoggedIn = false;

        Tap("b_share");

        string said = Said();
        Assert.Contains("[fb] login", said);
        Assert.Contains("[fb] feed " + Constant.MARKET_LINK_HTTP, said);
        // Login has to come before the feed post.
        Assert.True(said.IndexOf("[fb] login") < said.IndexOf("[fb] feed"));
    }

    [Fact]
    public void AdsTakeTurnsOnTheirTimers()
    {
        StartGame();
        string said = Said();
        // Stripping "\r" lets the two-line order checks match on either line ending.
        Assert.Contains("[ads] admob banner load\n[ads] admob banner hide", said.Replace("\r", ""));
        Assert.Contains("[ads] admob interstitial show\n[ads] admob interstitial load", said.Replace("\r", ""));
        Assert.Equal(0, Count(said, "[ads] admob banner show"));

        // At 30 s the bottom startapp banner is removed and the admob banner shows once.
        Host.Handle("wait 30");
        said = Said();
        Assert.Contains("[ads] startapp banner remove BOTTOM", said);
        Assert.Equal(1, Count(said, "[ads] admob banner show"));

        // At 181 s in total one startapp interstitial has shown and no admob one; the counts cover
        // only this window because Said() clears.
        Host.Handle("wait 151");
        said = Said();
        Assert.Equal(1, Count(said, "[ads] admob banner show"));
        Assert.Equal(1, Count(said, "[ads] startapp show"));
        Assert.Equal(0, Count(said, "[ads] admob interstitial show"));

        // At 361 s the admob interstitial has its turn.
        Host.Handle("wait 180");
        Assert.Equal(1, Count(Said(), "[ads] admob interstitial show"));
    }

    [Fact]
    public void BackKeyQuitsWhenNoAdTakesIt()
    {
        StartGame();

        // With no ad open to take the back key, the app quits.
        Host.Handle("back");

        Assert.Contains("[app] quit", Said());
        Assert.True(Engine.QuitRequested);
    }
}
