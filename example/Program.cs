// The host's part, in place of the Unity editor and player: it builds the scenes "Menu" and
// "Game" as the editor's scene files would hold them, runs a frame per input line and feeds the
// touches. The scripts themselves are the game's, under src/.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using APP;
using Framework.Util;

public static class Host
{
    /// <summary>
    /// The layer that TouchManager casts its ray on: cards, buttons and dialogs.
    /// </summary>
    public const int TouchLayer = 8;

    static readonly Vector3 CardScale = new Vector3(1.2f, 1.75f, 1f);

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Handle(line);
        }
    }

    /// <summary>
    /// Sets the 1280 x 720 screen, registers the scenes and loads "Menu".
    /// </summary>
    public static void Start()
    {
        Screen.width = 1280;
        Screen.height = 720;
        Engine.QuitRequested = false;
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", BuildGame);
        Engine.LoadScene("Menu");
    }

    /// <summary>
    /// One input line: down, move or up X Y (screen pixels, y up), back, wait S, or screen.
    /// </summary>
    public static void Handle(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "down":
            case "move":
            case "up":
                TouchPhase phase = words[0] == "down" ? TouchPhase.Began : words[0] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                Vector2 position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Engine.Frame(new[] { new Touch { position = position, phase = phase } });
                break;
            case "back":
                Engine.Frame(new Touch[0], KeyCode.Escape);
                break;
            case "wait":
                int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameLength);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                {
                    Engine.Frame(new Touch[0]);
                }
                break;
            case "screen":
                PrintScreen();
                break;
            default:
                Console.Error.WriteLine("unknown input: " + line);
                break;
        }
    }

    /// <summary>
    /// Each object with a collider or a shown renderer, nearest first: name, screen x y, world z.
    /// </summary>
    static void PrintScreen()
    {
        Camera camera = Camera.main;
        foreach (GameObject go in Engine.Objects.Where(go => go.GetComponent<Collider>() != null
                     || (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().enabled))
                 .OrderBy(go => go.transform.position.z))
        {
            Vector3 point = camera.WorldToScreenPoint(go.transform.position);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0} {3:0.##}", go.name, point.x, point.y, go.transform.position.z));
        }
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, Vector3 scale)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localScale = scale;
        return go;
    }

    static void Graphic(GameObject go, Texture texture)
    {
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().material = new Material { mainTexture = texture };
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        if (!trigger)
        {
            go.layer = TouchLayer;
        }
        return box;
    }

    /// <summary>
    /// A button: its graphic, and the touched part with the script either on the graphic itself
    /// or on a child of it.
    /// </summary>
    static GameObject Button<T>(string name, Transform parent, Vector3 localPosition, bool onChild) where T : MonoBehaviour
    {
        Vector3 scale = new Vector3(2f, 0.8f, 1f);
        GameObject graphic = Make(name, parent, localPosition, scale);
        Graphic(graphic, new Texture2D(64, 32, TextureFormat.RGB24, false));
        GameObject touched = onChild ? Make(name + "_touch", graphic.transform, Vector3.zero, scale) : graphic;
        Box(touched, Vector3.one, Vector3.zero, false);
        touched.AddComponent<T>();
        return graphic;
    }

    static GameObject MakeCamera()
    {
        GameObject camera = Make(Constant.CAMERA_NAME, null, new Vector3(0f, 0f, -10f), Vector3.one);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5f;
        return camera;
    }

    public static void BuildMenu()
    {
        GameObject camera = MakeCamera();
        camera.AddComponent<TouchManager>().actionLayer = 1 << TouchLayer;
        camera.AddComponent<StartAppBackPlugin>();
        Button<PlayGame>("b_play", null, Vector3.zero, true);
    }

    public static void BuildGame()
    {
        GameObject camera = MakeCamera();
        camera.AddComponent<GameManager>();
        camera.AddComponent<TouchManager>().actionLayer = 1 << TouchLayer;
        camera.AddComponent<AdsManager>();
        camera.AddComponent<FacebookManager>();
        camera.AddComponent<StartAppBackPlugin>();

        // The card prefab, with a blank texture of the card atlas's size.
        string[] atlas = ((TextAsset)Resources.Load(Constant.CARD_RESOURCE_NAME, typeof(TextAsset))).text.Split(',', '\n');
        Material cardMaterial = new Material { mainTexture = new Texture2D(int.Parse(atlas[0]), int.Parse(atlas[1]), TextureFormat.RGB24, false) };
        GameObject card = Make("card", null, Vector3.zero, CardScale);
        card.AddComponent<MeshFilter>();
        card.AddComponent<MeshRenderer>().material = cardMaterial;
        Box(card, Vector3.one, Vector3.zero, false);
        card.AddComponent<CardCtrl>().material = cardMaterial;
        Engine.MakePrefab(card);

        // Columns under the top row; each trigger covers the column's cards and the dragged ones.
        for (int i = 0; i < 8; i++)
        {
            GameObject holder = Make("HD" + (i + 1), null, new Vector3(0f, 1.5f, 0f), CardScale);
            Box(holder, new Vector3(1f, 3.65f, 4f), new Vector3(0f, -2.3f, 0f), true);
            ColumnHolderCtrl column = holder.AddComponent<ColumnHolderCtrl>();
            column.holderIdx = i;
            column.pCard = card;
        }
        // Swap cells and suit piles in the top row.
        for (int i = 8; i < 16; i++)
        {
            GameObject holder = Make("HD" + (i + 1), null, new Vector3(0f, 3.8f, 0f), CardScale);
            Box(holder, new Vector3(1f, 1f, 4f), Vector3.zero, true);
            RowHolderCtrl row = holder.AddComponent<RowHolderCtrl>();
            row.holderIdx = i;
            row.pCard = card;
        }

        GameObject timer = Make("t_timer", null, new Vector3(0f, 4.4f, 0f), Vector3.one);
        timer.AddComponent<MeshFilter>();
        timer.AddComponent<MeshRenderer>();
        TimerCtrl timerCtrl = timer.AddComponent<TimerCtrl>();
        timerCtrl.TextureMaterial = new Material { mainTexture = new Texture2D(256, 32, TextureFormat.RGB24, false) };
        timerCtrl.FontDbConfig = "FontUvCfg";
        timerCtrl.Height = 0.6f;

        Button<ResetGame>("b_reset", null, new Vector3(-6f, -4.4f, 0f), false);
        Button<RateGame>("b_rate", null, new Vector3(-2f, -4.4f, 0f), false);
        Button<ShowExitAppDialog>("b_quit", null, new Vector3(2f, -4.4f, 0f), false);
        Button<ShareAppOnFB>("b_share", null, new Vector3(6f, -4.4f, 0f), false);

        GameObject quit = Dialog(Constant.QUIT_DIALOG_NAME);
        Button<ExitApplication>("b_exit", quit.transform, new Vector3(-2f, -1f, -0.1f), true);
        Button<HideDialog>("b_cancel", quit.transform, new Vector3(2f, -1f, -0.1f), true);
        GameObject winner = Dialog(Constant.WINNER_DIALOG_NAME);
        Button<ReplayGame>("b_replay", winner.transform, new Vector3(-2f, -1f, -0.1f), true);
        Button<ShareWinOnFB>("b_share_win", winner.transform, new Vector3(2f, -1f, -0.1f), true);
        GameObject rate = Dialog(Constant.RATE_DIALOG_NAME);
        Button<OpenAppOnMarket>("b_market", rate.transform, new Vector3(-2f, -1f, -0.1f), false);
        Button<HideDialog>("b_close", rate.transform, new Vector3(2f, -1f, -0.1f), true);
    }

    /// <summary>
    /// A dialog root 8 units behind its shown place at z -5; shown, its backdrop takes every touch
    /// that misses its buttons.
    /// </summary>
    static GameObject Dialog(string name)
    {
        GameObject dialog = Make(name, null, new Vector3(0f, 0f, 3f), Vector3.one);
        Graphic(dialog, new Texture2D(256, 128, TextureFormat.RGB24, false));
        Box(dialog, new Vector3(18f, 10f, 1f), Vector3.zero, false);
        return dialog;
    }
}
