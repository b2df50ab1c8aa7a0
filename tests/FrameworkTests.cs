/*
 * Exercises the framework's drawing, utility and animation parts by building objects in the engine
 * scene and stepping it with Engine.Frame, one frame with no touches. The UV and hash tests call
 * the shared utility instances directly. The StringUV and ToggleUV tests read back the mesh their
 * components write. The MoveController and RotateController tests track positions, angles and the
 * global GameState lock frame by frame; per the slide test's comment, a frame is a thirtieth of a
 * second.
 */
using System.Collections.Generic;
using System.Linq;
using DORDAVIO.Draw;
using DORDAVIO.Effect;
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(new Touch[0]);
        }
    }

    static GameObject Quad(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    [Fact]
    public void UvZoneFlipsToBottomLeftAndClipsAtTheEdges()
    {
        // In a 256-pixel texture, 64 × 32 pixels are 0.25 × 0.125 in UV, and a zone whose top is
        // at pixel 0 gets bottom-left y = 1 − 0.125 = 0.875; a zone starting at x 300, past the
        // texture, gives null.
        UVZone zone = UvUtils.Instance.getUvZone(new ImageZone(0, 0, 64, 32), new Vector2(256, 256));
        Assert.Equal(new Vector2(0f, 0.875f), zone.bottomLeftPoint);
        Assert.Equal(0.25f, zone.width);
        Assert.Equal(0.125f, zone.height);
        Assert.Null(UvUtils.Instance.getUvZone(new ImageZone(300, 0, 10, 10), new Vector2(256, 256)));

        // At index 1 the x of 0.9 + 0.2 = 1.1 is expected to be clipped to 1, while y = 0.5 + 0.1
        // = 0.6 stays as it is.
        Vector2 topRight = new UVZone(new Vector2(0.9f, 0.5f), 0.2f, 0.1f).getUVPoints()[1];
        Assert.Equal(1f, topRight.x, 5);
        Assert.Equal(0.6f, topRight.y, 5);

        // Built from two corner points, the zone takes the smaller x and y as its top-left and the
        // differences as its size.
        ImageZone image = new ImageZone(new Vector2(50, 20), new Vector2(10, 40));
        Assert.Equal(new Vector2(10, 20), image.topLeftPosition);
        Assert.Equal((40, 20), (image.width, image.height));
    }

    [Fact]
    public void Md5OfTheTextWithAndWithoutSalt()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Encoder.Instance.Encode("abc"));
        Assert.Equal("54dbe5ef61d2f9977c7be03737833609", Md5Encoder.Instance.Encode(1, "s"));
        // The salt is kept on the shared instance, so the one-argument Encode with salt "s"
        // matches the two-argument form; it is reset to null so later tests hash unsalted.
        Md5Encoder.Instance.setSalt("s");
        Assert.Equal("54dbe5ef61d2f9977c7be03737833609", Md5Encoder.Instance.Encode("1"));
        Md5Encoder.Instance.setSalt(null);
    }

    [Fact]
    public void CameraWidthFollowsTheScreenAspect()
    {
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5f;
        Screen.width = 1280;
        Screen.height = 720;

        // 2 × 5 × 1280 / 720 ≈ 17.78 units.
        Assert.Equal(17.78f, CameraUtils.Instance.getCameraWidth(), 2);
    }

    [Fact]
    public void StringUvDrawsOneQuadPerGlyphWhenActive()
    {
        GameObject go = Quad("text");
        StringUV text = go.AddComponent<StringUV>();
        text.TextureMaterial = new Material();
        text.FontDbConfig = "FontUvCfg";
        text.Text = "1 2x";
        text.TextAlign = Alignment.Left;
        text.Active = true;

        Frames(1);

        FontDB font = new FontDB("FontUvCfg");
        float width = font.GetStringLengthUv("1 2x");
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        // Four glyphs with four corners each give 16 vertices; the space and the x are expected to
        // get all-zero UVs, and the digits get their font zones.
        Assert.Equal(16, mesh.vertices.Length);
        Assert.Equal(font.GetCharUvZone('1').getUVPoints(), mesh.uv.Take(4));
        Assert.Equal(font.GetCharUvZone('2').getUVPoints(), mesh.uv.Skip(8).Take(4));
        Assert.All(mesh.uv.Skip(4).Take(4).Concat(mesh.uv.Skip(12)), uv => Assert.Equal(Vector2.zero, uv));
        Assert.Equal((20f + 16f) / 56f - 0.5f, mesh.vertices[8].x, 4);
        // The scale x is the string's width measured in glyph heights, and left alignment shifts
        // the centre right by half of that so the text starts at x 0; right alignment below
        // mirrors this to the negative side.
        Assert.Equal(width / font.GetCharUvHeight(), go.transform.localScale.x, 4);
        Assert.Equal(width / font.GetCharUvHeight() / 2f, go.transform.position.x, 4);
        Assert.Same(text.TextureMaterial, go.GetComponent<Renderer>().material);
        // Active is cleared after one draw, so a new Text takes effect only once Active is set
        // again.
        Assert.False(text.Active);
        text.Text = "12";
        text.Active = true;
        Frames(1);
        Assert.Equal(font.GetStringLengthUv("12") / font.GetCharUvHeight() / 2f, go.transform.position.x, 4);

        GameObject right = Quad("right");
        StringUV rightText = right.AddComponent<StringUV>();
        rightText.TextureMaterial = text.TextureMaterial;
        rightText.FontDbConfig = "FontUvCfg";
        rightText.Text = "1 2x";
        rightText.TextAlign = Alignment.Right;
        rightText.Active = true;
        Frames(1);
        Assert.Equal(-width / font.GetCharUvHeight() / 2f, right.transform.position.x, 4);
    }

    [Fact]
    public void ToggleUvDrawsTheOnZoneThenTheOffZone()
    {
        GameObject go = Quad("toggle");
        ToggleUV toggle = go.AddComponent<ToggleUV>();
        toggle.material = new Material { mainTexture = new Texture2D(256, 32, TextureFormat.RGB24, false) };
        toggle.onTexture = new ImageZone(0, 0, 20, 32);
        toggle.offTexture = new ImageZone(20, 0, 20, 32);
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;

        // TurnOn is left untouched before the first frame, so the on zone is drawn first; setting
        // it to false redraws with the off zone.
        Frames(1);
        Assert.Equal(UvUtils.Instance.getUvPoints(toggle.onTexture, toggle.material), mesh.uv);

        toggle.TurnOn = false;
        Frames(1);
        Assert.Equal(UvUtils.Instance.getUvPoints(toggle.offTexture, toggle.material), mesh.uv);
    }

    [Fact]
    public void SlideToPointArrivesAtItsSpeedAndHoldsTheLockOnlyWhenLocked()
    {
        MoveController mover = new GameObject("mover").AddComponent<MoveController>();

        // 3 units a second is 0.1 a frame; the first step is taken at once.
        mover.SlideToPoint(new Vector3(3f, 0f, 0f), 3f, true);
        // Nine frames make ten steps of 0.1, which reach x = 1.
        Frames(9);
        Assert.Equal(1f, mover.transform.position.x, 3);
        Assert.True(GameState.Instance.Lock);

        // While GameState is paused, the mover holds still and keeps the lock.
        GameState.Instance.Pause = true;
        Frames(5);
        Assert.Equal(1f, mover.transform.position.x, 3);
        GameState.Instance.Pause = false;

        // Twenty more steps land on 3, but the lock is let go only one frame after arriving;
        // called without the third argument, SlideToPoint takes no lock.
        Frames(20);
        Assert.Equal(3f, mover.transform.position.x, 3);
        Assert.True(GameState.Instance.Lock);
        Frames(1);
        Assert.False(GameState.Instance.Lock);

        mover.SlideToPoint(Vector3.zero, 3f);
        Assert.False(GameState.Instance.Lock);
    }

    /// <summary>
    /// After each frame, records which point the mover is on, using the approximate Vector3 ==, and
    /// adds it only when it differs from the last entry, so waiting at one point counts once.
    /// </summary>
    static List<string> Visits(Transform mover, Vector3[] points, int frames)
    {
        List<string> visits = new List<string>();
        for (int i = 0; i < frames; i++)
        {
            Frames(1);
            int at = System.Array.FindIndex(points, p => p == mover.position);
            if (at >= 0 && (visits.Count == 0 || visits[visits.Count - 1] != "p" + at))
            {
                visits.Add("p" + at);
            }
        }
        return visits;
    }

    [Fact]
    public void PathsAreVisitedInOrderWaitingAtEachPoint()
    {
        Vector3[] path = { new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(2f, 1f, 0f) };
        MoveController jumper = new GameObject("jumper").AddComponent<MoveController>();
        jumper.JumpOnPath(path, 0.5f);
        // The mover is placed on the first point at once and is expected to wait there 0.5 s,
        // which is 15 frames, so after 14 frames it has not moved.
        Assert.Equal(path[0], jumper.transform.position);
        Frames(14);
        Assert.Equal(path[0], jumper.transform.position);
        Assert.Equal(new[] { "p0", "p1", "p2" }, Visits(jumper.transform, path, 40));

        MoveController slider = new GameObject("slider").AddComponent<MoveController>();
        // At 15 units a second a step is 0.5, so each one-unit leg takes two frames plus a 0.2 s
        // wait of 6 frames; 30 frames finish the path and release the lock.
        slider.SlideOnPath(path, 15f, true, 0.2f);
        Assert.Equal(new[] { "p0", "p1", "p2" }, Visits(slider.transform, path, 30));
        Assert.False(GameState.Instance.Lock);
    }

    [Theory]
    [InlineData(true, MoveController.LoopMode.Repeat, "p1 p2 p1 p2 p1")]
    [InlineData(true, MoveController.LoopMode.Swing, "p1 p2 p1 p0 p1")]
    [InlineData(false, MoveController.LoopMode.Repeat, "p1 p2 p1 p2 p1")]
    [InlineData(false, MoveController.LoopMode.Swing, "p1 p2 p1 p0 p1")]
    public void LoopsGoOnInTheirOrderUntilStop(bool slide, MoveController.LoopMode mode, string order)
    {
        // The expected swing order p1 p2 p1 p0 returns to points[0], the starting position, while
        // a repeat loop goes from p2 straight back to p1.
        Vector3[] points = { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f) };
        MoveController mover = new GameObject("looper").AddComponent<MoveController>();
        Vector3[] path = { points[1], points[2] };
        if (slide)
        {
            mover.SlideLoopOnPath(path, 15f, mode, true);
        }
        else
        {
            mover.JumpLoopOnPath(path, mode, true, 0.05f);
        }

        Assert.Equal(order, string.Join(" ", Visits(mover.transform, points, 60).Take(5)));
        // Setting Stop freezes the mover where it is and releases the lock.
        mover.Stop = true;
        Vector3 stopped = mover.transform.position;
        Frames(5);
        Assert.Equal(stopped, mover.transform.position);
        Assert.False(GameState.Instance.Lock);

        // With an empty path the loop ends at its start and lets go of the lock.
        MoveController still = new GameObject("still").AddComponent<MoveController>();
        if (slide)
        {
            still.SlideLoopOnPath(new Vector3[0], 15f, mode, true);
        }
        else
        {
            still.JumpLoopOnPath(new Vector3[0], mode, true);
        }
        Frames(2);
        Assert.False(GameState.Instance.Lock);
    }

    [Fact]
    public void RotateTurnsForItsLengthOrUntilStop()
    {
        RotateController rotor = new GameObject("rotor").AddComponent<RotateController>();
        rotor.Rotate(new Vector3(0f, 0f, 90f), 45f);
        Frames(30);
        Assert.Equal(45f, rotor.transform.eulerAngles.z, 0);

        RotateController spinner = new GameObject("spinner").AddComponent<RotateController>();
        spinner.Rotate(new Vector3(0f, 0f, 90f));
        Frames(29);
        Assert.Equal(90f, spinner.transform.eulerAngles.z, 0);
        // Setting Stop ends the open-ended turn, and the angle stays at 90 over the next five
        // frames.
        spinner.Stop = true;
        Frames(5);
        Assert.Equal(90f, spinner.transform.eulerAngles.z, 0);
    }
}
