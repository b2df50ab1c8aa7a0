/*
 * Checks BoardData's rules on its shared instance: the deal, which cards a holder accepts, lifting
 * and moving runs, auto-completion, the win test, and save and load. Most tests set a layout with
 * SaveBoard and then assert on getHolderData. By these expectations, holders 0 to 7 are columns, 8
 * to 11 are one-card cells and 12 to 15 are piles.
 */
using System.Collections.Generic;
using System.Linq;
using APP;
using UnityEngine;
using Xunit;

public class BoardDataTests : GameTest
{
    static BoardData Board
    {
        get { return BoardData.Instance; }
    }

    static List<int> Cards(params int[] values)
    {
        return values.ToList();
    }

    [Fact]
    public void NewDealPutsEachCardOnceInColumnsOfSevenAndSix()
    {
        // 4 × 7 + 4 × 6 = 52, so when the sorted cards of holders 0 to 7 match 0..51, each card
        // has been dealt exactly once and holders 8 to 15 hold nothing.
        Board.Initialize();

        Assert.Equal(new[] { 7, 7, 7, 7, 6, 6, 6, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
                     Enumerable.Range(0, 16).Select(i => Board.getHolderData(i).Count));
        Assert.Equal(Enumerable.Range(0, 52), Enumerable.Range(0, 8).SelectMany(i => Board.getHolderData(i)).OrderBy(v => v));
    }

    [Fact]
    public void ColumnTakesOneRankLowerOfTheOtherColourAndRunsWithinTheFreeSpace()
    {
        // 26 is rank 6; 21 is rank 5 of the other colour, 20 rank 5 of the same colour.
        SaveBoard((0, new[] { 26 }), (1, new[] { 30 }), (2, new[] { 31 }), (3, new[] { 32 }), (4, new[] { 33 }),
                  (5, new[] { 34 }), (6, new[] { 35 }), (8, new[] { 40 }), (9, new[] { 41 }), (10, new[] { 42 }), (11, new[] { 43 }));

        // Cells 8 to 11 and columns 1 to 6 are all filled, so column 7 is the only empty column
        // that can give room to a run.
        Assert.True(Board.isJoinable(Cards(21), 0));
        Assert.False(Board.isJoinable(Cards(20), 0));
        Assert.False(Board.isJoinable(Cards(25), 0));
        // The empty column 7 is the target itself, so it gives no room: one card only.
        Assert.True(Board.isJoinable(Cards(20), 7));
        Assert.False(Board.isJoinable(Cards(21, 18), 7));
        // Column 7 empty, as room for a run onto column 0: two cards, not three.
        Assert.True(Board.isJoinable(Cards(21, 18), 0));
        Assert.False(Board.isJoinable(Cards(21, 18, 13), 0));
    }

    [Fact]
    public void SwapCellTakesOneCardWhenEmptyAndSuitPileStartsWithTheLowestRank()
    {
        SaveBoard((0, new[] { 26 }), (8, new[] { 40 }), (12, new[] { 5 }));

        // Cell 9 is empty and takes one card but not a two-card run, while cell 8 already holds 40
        // and refuses a card.
        Assert.True(Board.isJoinable(Cards(21), 9));
        Assert.False(Board.isJoinable(Cards(21), 8));
        Assert.False(Board.isJoinable(Cards(21, 18), 9));
        // An empty pile starts only with the lowest rank, so empty pile 13 takes 3 but not 4; pile
        // 12 holds 5, and 9 builds on it while 10 and the run 9, 4 do not.
        Assert.True(Board.isJoinable(Cards(3), 13));
        Assert.False(Board.isJoinable(Cards(4), 13));
        Assert.True(Board.isJoinable(Cards(9), 12));
        Assert.False(Board.isJoinable(Cards(10), 12));
        Assert.False(Board.isJoinable(Cards(9, 4), 12));
    }

    [Fact]
    public void CardsAboveAreTheTopCardOrAValidRun()
    {
        SaveBoard((0, new[] { 26, 21, 18 }), (1, new[] { 25, 20, 16 }));

        Assert.Equal(new[] { 18 }, Board.getCardsAbove(18, 0));
        Assert.Equal(new[] { 26, 21, 18 }, Board.getCardsAbove(26, 0));
        // Lifting from 20 or 25 in column 1 gives an empty list, so a card with an invalid run
        // above it cannot be lifted at all, not even in part.
        Assert.Empty(Board.getCardsAbove(20, 1));
        Assert.Empty(Board.getCardsAbove(25, 1));
        Assert.Empty(Board.getCardsAbove(7, 0));
    }

    [Fact]
    public void LeftHolderCutsTheRunThatJoinHolderAdds()
    {
        SaveBoard((0, new[] { 30, 26, 21, 18 }), (1, new[] { 27 }));

        // The run is read before leftHolder, because leftHolder takes 21 and everything above it
        // off column 0.
        List<int> run = Board.getCardsAbove(21, 0);
        Board.leftHolder(21, 0);
        Board.joinHolder(1, run);

        Assert.Equal(new[] { 30, 26 }, Board.getHolderData(0));
        Assert.Equal(new[] { 27, 21, 18 }, Board.getHolderData(1));
    }

    [Fact]
    public void AutoCompleteMovesColumnTopsOntoPilesUntilNothingFits()
    {
        SaveBoard((0, new[] { 9, 1 }), (1, new[] { 5, 0 }), (2, new[] { 8, 4 }), (3, new[] { 13 }), (8, new[] { 2 }));

        // The 2 in cell 8 is expected to stay, so only column tops move; the second call returns
        // false because nothing is left that fits.
        Assert.True(Board.AutoComplete());

        Assert.Equal(new[] { 1, 5, 9, 13 }, Board.getHolderData(12));
        Assert.Equal(new[] { 0, 4, 8 }, Board.getHolderData(13));
        Assert.Equal(new[] { 2 }, Board.getHolderData(8));
        Assert.False(Board.AutoComplete());
    }

    [Fact]
    public void WinnerWhenAllCardsAreOnThePiles()
    {
        SaveBoardBeforeWin();
        Assert.False(Board.isWinner());

        Board.leftHolder(48, 0);
        Board.joinHolder(12, Cards(48));
        Board.leftHolder(51, 0);
        Board.joinHolder(15, Cards(51));
        Board.leftHolder(49, 1);
        Board.joinHolder(13, Cards(49));
        Board.leftHolder(50, 2);
        Board.joinHolder(14, Cards(50));

        Assert.True(Board.isWinner());
    }

    [Fact]
    public void LoadGameRestoresWhatSaveGameKept()
    {
        Board.Initialize();
        List<List<int>> saved = Enumerable.Range(0, 16).Select(i => Board.getHolderData(i).ToList()).ToList();
        // 3725 seconds is 1 h 2 min 5 s, and getTimer is expected to show only "02:05".
        Board.Timer = 3725f;
        Board.SaveGame();
        Board.leftHolder(saved[0][6], 0);
        Board.Timer = 1f;

        Assert.True(Board.LoadGame());

        Assert.Equal(saved, Enumerable.Range(0, 16).Select(i => Board.getHolderData(i)));
        Assert.Equal("02:05", Board.getTimer());
        // After a fresh deal, LoadGame is expected to find nothing to restore.
        Board.Initialize();
        Assert.False(Board.LoadGame());
    }
}
