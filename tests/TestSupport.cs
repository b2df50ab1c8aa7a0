using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using APP;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host as a user would, with the tests' own PlayerPrefs file, and keeps what the game
/// prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    [ModuleInitializer]
    internal static void UseOwnPrefs()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "cardgame-tests-" + Environment.ProcessId + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefs);
    }

    protected GameTest()
    {
        Console.SetOut(Output);
        PlayerPrefs.DeleteAll();
        Engine.Errors.Clear();
        Engine.RegisterScene("Empty", () => { });
        Engine.LoadScene("Empty");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Starts the program and touches Play, which loads "Game"; its first frame draws the board.
    /// </summary>
    protected static void StartGame()
    {
        Host.Start();
        Tap("b_play_touch");
        Assert.NotNull(GameObject.Find("HD1"));
        Host.Handle("wait 0.04");
    }

    protected static Vector3 At(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    protected static List<List<int>> Holders()
    {
        return Enumerable.Range(0, 16).Select(i => BoardData.Instance.getHolderData(i).ToList()).ToList();
    }

    /// <summary>
    /// The cards of a column step down from its holder, each nearer the camera.
    /// </summary>
    protected static void AssertStacked(int holderIdx, float stepY)
    {
        Vector3 holder = At("HD" + (holderIdx + 1));
        List<int> cards = BoardData.Instance.getHolderData(holderIdx);
        for (int k = 0; k < cards.Count; k++)
        {
            Assert.Equal(holder - new Vector3(0f, stepY * k, Constant.CARD_LAYER_STEP_Z * (k + 1)), At("" + cards[k]));
        }
    }

    protected static Vector3 ScreenOf(string name)
    {
        return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
    }

    protected static void Touch(string phase, Vector3 point)
    {
        Host.Handle(FormattableString.Invariant($"{phase} {point.x} {point.y}"));
    }

    protected static void Tap(string name)
    {
        Touch("down", ScreenOf(name));
        Touch("up", ScreenOf(name));
    }

    /// <summary>
    /// Drags the card onto the holder, as a finger would: down, move, up.
    /// </summary>
    protected static void Drag(int card, string holder)
    {
        Drag(ScreenOf("" + card), holder);
    }

    protected static void Drag(Vector3 from, string holder)
    {
        Touch("down", from);
        Touch("move", ScreenOf(holder));
        Touch("up", ScreenOf(holder));
    }

    protected string Said()
    {
        string said = Output.ToString();
        Output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// Lays out the board, each pair a holder and its cards bottom first, and saves it so that
    /// the game restores it.
    /// </summary>
    protected static void SaveBoard(params (int holder, int[] cards)[] holders)
    {
        BoardData board = BoardData.Instance;
        board.Initialize();
        for (int i = 0; i < 16; i++)
        {
            if (board.getHolderData(i).Count > 0)
            {
                board.leftHolder(board.getHolderData(i)[0], i);
            }
        }
        foreach ((int holder, int[] cards) in holders)
        {
            board.joinHolder(holder, cards.ToList());
        }
        board.SaveGame();
    }

    /// <summary>
    /// Every suit pile up to its queen, the kings in columns 0-2 with 48 on top of 51: dragging
    /// 48 onto HD13 wins.
    /// </summary>
    protected static void SaveBoardBeforeWin()
    {
        SaveBoard((0, new[] { 51, 48 }), (1, new[] { 49 }), (2, new[] { 50 }),
                  (12, Enumerable.Range(0, 12).Select(r => r * 4).ToArray()),
                  (13, Enumerable.Range(0, 12).Select(r => r * 4 + 1).ToArray()),
                  (14, Enumerable.Range(0, 12).Select(r => r * 4 + 2).ToArray()),
                  (15, Enumerable.Range(0, 12).Select(r => r * 4 + 3).ToArray()));
    }
}
