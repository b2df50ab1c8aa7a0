/*
 * Drives the game end to end through GameTest's helpers. Each test either plays a fresh deal or
 * first saves a hand-built board with SaveBoard so that starting restores it. It then feeds
 * touches and waits to the host and checks holder contents, card positions, the timer and the
 * audio lines that Said() collects and clears. BoardData.Instance is the state that the game, the
 * saved preferences and the assertions share, so every check reads it only after the host has
 * handled its inputs.
 */
using System.Collections.Generic;
using System.Linq;
using APP;
using UnityEngine;
using Xunit;

public class GameJobTests : GameTest
{
    [Fact]
    public void PlayDealsAndDrawsEveryCardAndTheTimerCounts()
    {
        StartGame();
        // One second passes, which the timer check below expects to read "00:01".
        Host.Handle("wait 1");

        // Holders 0 to 7 are the columns, and each is stacked with the open-card step.
        for (int i = 0; i < 8; i++)
        {
            AssertStacked(i, Constant.CARD_LAYER_STEP_Y_OPEN);
        }
        for (int v = 0; v < 52; v++)
        {
            GameObject card = GameObject.Find("" + v);
            Assert.True(card.GetComponent<Renderer>().enabled);
            Assert.Equal(CardUvDb.Instance.GetCardUv(v).getUVPoints(), card.GetComponent<MeshFilter>().mesh.uv);
        }
        // HD1 to HD8 must run left to right in index order: sorting their x values leaves the
        // sequence unchanged.
        Assert.Equal(Enumerable.Range(1, 8).Select(i => At("HD" + i).x).OrderBy(x => x), Enumerable.Range(1, 8).Select(i => At("HD" + i).x));
        Assert.True(At("HD12").x < 0 && At("HD16").x > 0 && At("HD9").y > At("HD1").y);
        Assert.Equal("00:01", BoardData.Instance.getTimer());
        // Twenty vertices fit "00:01" as five glyphs of four vertices each (5 × 4 = 20).
        Assert.Equal(20, GameObject.Find("t_timer").GetComponent<MeshFilter>().mesh.vertices.Length);

        TimerCtrl timer = GameObject.Find("t_timer").GetComponent<TimerCtrl>();
        // Once alignment is set to left, the next second of frames re-lays the text so that x
        // equals half the x scale.
        timer.TextAlign = DORDAVIO.Utils.Alignment.Left;
        Host.Handle("wait 1");
        Assert.Equal(timer.transform.localScale.x / 2f, timer.transform.position.x, 4);
    }

    [Fact]
    public void DraggedRunJoinsAHolderThatTakesItAndGoesBackFromOneThatDoesNot()
    {
        SaveBoard((0, new[] { 26, 21 }), (1, new[] { 29 }), (2, new[] { 30 }));
        StartGame();
        // Kept so the failed drag below can be checked to put 26 back exactly.
        Vector3 card26 = At("26");
        // 26 shows above 21, which covers the rest of it.
        Vector3 runGrip = ScreenOf("26") + new Vector3(0f, 50f, 0f);

        // HD3 holds only 30; the move is refused with au_wrong, and holder 0 keeps 26 and 21 in
        // place.
        Drag(runGrip, "HD3");
        Assert.Contains("[audio] play au_wrong", Said());
        Assert.Equal(new[] { 26, 21 }, BoardData.Instance.getHolderData(0));
        Assert.Equal(card26, At("26"));
        AssertStacked(0, Constant.CARD_LAYER_STEP_Y_OPEN);

        // HD2 holds 29, and both dragged cards move in order, so holder 1 reads 29, 26, 21 from
        // the bottom.
        Drag(runGrip, "HD2");
        Assert.Contains("[audio] play au_right", Said());
        Assert.Empty(BoardData.Instance.getHolderData(0));
        Assert.Equal(new[] { 29, 26, 21 }, BoardData.Instance.getHolderData(1));
        AssertStacked(1, Constant.CARD_LAYER_STEP_Y_OPEN);
    }

    [Fact]
    public void AfterAMoveColumnTopsThatFitGoOntoTheSuitPiles()
    {
        SaveBoard((0, new[] { 0, 30 }), (1, new[] { 4 }), (2, new[] { 26 }));
        StartGame();

        // Once 30 leaves column 0, card 0 is exposed and goes onto pile 12, followed by 4 from
        // column 1: pile 12 holds values 0, 4, 8…, as SaveBoardBeforeWin lays it out.
        Drag(30, "HD9");

        Assert.Equal(new[] { 30 }, BoardData.Instance.getHolderData(8));
        Assert.Equal(new[] { 0, 4 }, BoardData.Instance.getHolderData(12));
        // Suit piles and holder 8 stack with no y step, only the z step.
        AssertStacked(12, 0f);
        AssertStacked(8, 0f);
    }

    [Fact]
    public void LastCardOnThePilesWinsStopsTheTimerAndShowsTheWinnerDialog()
    {
        SaveBoardBeforeWin();
        StartGame();

        // Pile 12 holds 0 to 44 in steps of 4, so 48 is the last card it takes.
        Drag(48, "HD13");

        Assert.Contains("[audio] play au_winner", Said());
        Assert.True(BoardData.Instance.isWinner());
        // Winning leaves the saved game under PREFS_DATA_KEY as an empty string.
        Assert.Equal("", PlayerPrefs.GetString(Constant.PREFS_DATA_KEY));
        // A lower z than every card puts the dialog in front of the whole board.
        Assert.True(Enumerable.Range(0, 52).All(v => At(Constant.WINNER_DIALOG_NAME).z < At("" + v).z));
        float timer = BoardData.Instance.Timer;
        Host.Handle("wait 1");
        // The timer is stopped, so a further second leaves it unchanged.
        Assert.Equal(timer, BoardData.Instance.Timer);
    }

    [Fact]
    public void ExitSavesTheBoardAndTimeThatTheNextStartRestores()
    {
        StartGame();
        Host.Handle("wait 2");
        Tap("b_quit");
        Tap("b_exit_touch");
        Assert.Contains("[app] quit", Said());
        Assert.True(Engine.QuitRequested);
        List<List<int>> saved = Holders();
        float time = BoardData.Instance.Timer;

        // The live board and timer are changed here so the asserts can only pass if the restart
        // reloads what exit saved.
        BoardData.Instance.leftHolder(saved[0][0], 0);
        BoardData.Instance.Timer = 0f;
        StartGame();

        Assert.Equal(saved, Holders());
        // Matched to one decimal place, since the restart's first frame may add a little time.
        Assert.Equal(time, BoardData.Instance.Timer, 1);
        Assert.True(BoardData.Instance.Timer > 2f);
    }
}
