using UnityEngine;

/// <summary>
/// The music room, built in code as Unity's player would load it: every script on the objects that
/// its code looks up by name, with the public fields set as the scene sets them. Boxes are given
/// as sizes; units are metres.
/// </summary>
public class Scene {
    public GameObject rig, left, right, marker, drum, xylophone, mallet, otherMallet, blinker;
    public GameObject secondRig, wand, cube;
    public GameObject soundBoard, soundBoardVRTK, loopBoard, loopBoardOld;
    public SteamVR_Controller.Device leftInput, rightInput, turnerInput, wandInput;

    public Scene()
    {
        Player.Clear();
        SteamVR_Controller.Disconnect();
        leftInput = SteamVR_Controller.Input(1);
        rightInput = SteamVR_Controller.Input(2);
        turnerInput = SteamVR_Controller.Input(3);
        wandInput = SteamVR_Controller.Input(4);
        GameObject floor = Make("Floor", null, 0, 0, 0);
        Box(floor, new Vector3(40, 1, 40), false).center = new Vector3(0, -0.5f, 0);

        // The teleport marker is on layer 2 ("Ignore Raycast") so that the right hand's ray
        // reaches the floor under it.
        marker = Make("TeleportMarker", null, 0, 0, -3);
        marker.layer = 2;
        marker.AddComponent<MeshRenderer>().enabled = false;
        Box(marker, new Vector3(0.6f, 0.2f, 0.6f), true);
        marker.AddComponent<DetectCollision>();

        rig = Make("[CameraRig]", null, 0, 0, 0);
        left = Hand("Controller (left)", -0.3f, 1);
        right = Hand("Controller (right)", 0.3f, 2);
        GameObject menu = Make("Menu", left, 0.6f, 0, 1);
        Card(menu, "ControllerCard", 0);
        Card(menu, "DrumstickCard", 0.5f);
        menu.SetActive(false);

        drum = Make("Drum", null, -2, 0.5f, 2);
        drum.AddComponent<DrumScript>();
        Box(drum, new Vector3(0.6f, 1, 0.6f), true);
        Make("Cylinder", drum, 0, 0, 0).AddComponent<AudioSource>().clip = new AudioClip { name = "drum" };

        xylophone = Make("Xylophone", null, 2, 0.5f, 2);
        xylophone.AddComponent<AudioSource>().clip = new AudioClip { name = "xylophone" };
        xylophone.AddComponent<xyloscript>();
        xylophone.AddComponent<WwiseTrianglePlay>();
        Box(xylophone, new Vector3(1, 0.2f, 0.3f), true);
        mallet = Mallet("xylophonting1", 1.8f);
        otherMallet = Mallet("xylophonting1 (1)", 2.2f);

        blinker = Make("Blinker", null, 0, 2, 5);
        blinker.AddComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.white);
        blinker.AddComponent<ColorBlink>().blinkColor = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) } };

        // ControllerScript and telnorixWand2 read the same buttons as WandController, so each
        // has a tracked object of its own on a second rig.
        secondRig = Make("[CameraRig] (1)", null, 10, 0, 10);
        GameObject turner = Make("Controller", secondRig, -0.3f, 1, 0);
        turner.AddComponent<SteamVR_TrackedObject>().index = 3;
        turner.AddComponent<ControllerScript>();
        wand = Make("Wand", secondRig, 0.3f, 1, 0);
        wand.AddComponent<SteamVR_TrackedObject>().index = 4;
        wand.AddComponent<telnorixWand2>();
        Box(wand, new Vector3(0.3f, 0.3f, 0.3f), true);
        cube = Make("Cube", null, 10.3f, 1, 11);
        cube.tag = "PickupObject";
        Box(cube, new Vector3(0.1f, 0.1f, 0.1f), false);

        soundBoard = Board("SoundBoard", -12, 1);
        SoundBoardScript sequencer = soundBoard.AddComponent<SoundBoardScript>();
        sequencer.buttonColumns = Columns(soundBoard, "StaticButton", true);
        sequencer.controlButtons = Controls<StaticButtonScript>(soundBoard, true);
        sequencer.audio = Clips("sequencer");
        foreach (StaticButtonScript control in sequencer.controlButtons)
        {
            control.controlSelf = true;
        }

        soundBoardVRTK = Board("SoundBoardVRTK", -6, 4);
        SoundBoardScriptVRTK sequencerVRTK = soundBoardVRTK.AddComponent<SoundBoardScriptVRTK>();
        sequencerVRTK.buttonColumns = Columns(soundBoardVRTK, "Button", false);
        sequencerVRTK.controlButtons = Controls<ButtonScript>(soundBoardVRTK, false);
        sequencerVRTK.audioClips = Clips("sequencerVRTK");

        loopBoard = Board("LoopBoard", 2, 16);
        LoopBoardScriptVRTK loops = loopBoard.AddComponent<LoopBoardScriptVRTK>();
        loops.buttonColumns = Columns(loopBoard, "Button", false);
        loops.audioClips = Clips("loop");

        loopBoardOld = Board("LoopBoardOld", 8, 4);
        LoopBoardScriptVRTK_old columnLoops = loopBoardOld.AddComponent<LoopBoardScriptVRTK_old>();
        columnLoops.buttonColumns = Columns(loopBoardOld, "Button", false);
        columnLoops.controlButtons = Controls<ButtonScript>(loopBoardOld, false);
        columnLoops.audioClips = Clips("columnLoop");
    }

    /// <summary>
    /// Runs frames of 0.02 s, as the player does.
    /// </summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(0.02f);
        }
    }

    /// <summary>
    /// Moves the hand, or another object, to a place for a few frames, and back where it was.
    /// </summary>
    public void Touch(GameObject hand, Vector3 place)
    {
        Vector3 rest = hand.transform.localPosition;
        hand.transform.position = place;
        Frames(3);
        hand.transform.localPosition = rest;
        Frames(3);
    }

    /// <summary>
    /// Where the player touches a board's button in a column and row, or its control button in a
    /// column when row is -1.
    /// </summary>
    public static Vector3 Key(GameObject board, int column, int row)
    {
        return board.transform.position + new Vector3(column, 0, row < 0 ? -1.5f : row);
    }

    /// <summary>
    /// The left hand picks a button in a column, then turns on that column's control button.
    /// </summary>
    public void Choose(GameObject board, int column, int row)
    {
        Touch(left, Key(board, column, row));
        Touch(left, Key(board, column, -1));
    }

    static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static BoxCollider Box(GameObject owner, Vector3 size, bool trigger)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    GameObject Hand(string name, float x, int index)
    {
        GameObject hand = Make(name, rig, x, 1, 0);
        hand.AddComponent<SteamVR_TrackedObject>().index = index;
        hand.AddComponent<WandController>().teleportCollider = marker.transform;
        hand.AddComponent<LineRenderer>().enabled = false;
        Box(hand, new Vector3(0.3f, 0.3f, 0.3f), true);
        GameObject model = Make("Model", hand, 0, 0, 0);
        model.tag = "hand";
        Box(model, new Vector3(0.1f, 0.1f, 0.1f), false);
        GameObject drumstick = Make("Drumstick", hand, 0, 0, 0);
        Box(drumstick, new Vector3(0.05f, 0.05f, 0.5f), false).center = new Vector3(0, 0, 0.2f);
        drumstick.SetActive(false);
        return hand;
    }

    static void Card(GameObject menu, string name, float y)
    {
        GameObject card = Make(name, menu, 0, y, 0);
        card.AddComponent<SpriteRenderer>();
        Box(card, new Vector3(0.3f, 0.3f, 0.05f), true);
    }

    static GameObject Mallet(string name, float x)
    {
        GameObject made = Make(name, null, x, 1, 2);
        made.tag = "object";
        made.AddComponent<Rigidbody>();
        Box(made, new Vector3(0.1f, 0.1f, 0.1f), false);
        return made;
    }

    static GameObject Board(string name, float x, int speakers)
    {
        GameObject board = Make(name, null, x, 1, -6);
        GameObject speaker = Make("Speaker", board, 1.5f, 1, 0);
        for (int i = 0; i < speakers; i++)
        {
            speaker.AddComponent<AudioSource>();
        }
        return board;
    }

    /// <summary>
    /// Four columns of four buttons, "Button" to "Button (3)" or the same with "StaticButton".
    /// </summary>
    static Transform[] Columns(GameObject board, string button, bool isStatic)
    {
        Transform[] columns = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject column = Make("Column (" + i + ")", board, i, 0, 0);
            for (int j = 0; j < 4; j++)
            {
                Button(column, j == 0 ? button : button + " (" + j + ")", 0, j, isStatic);
            }
            columns[i] = column.transform;
        }
        return columns;
    }

    /// <summary>
    /// The four control buttons in a row in front of the columns.
    /// </summary>
    static T[] Controls<T>(GameObject board, bool isStatic)
    {
        T[] controls = new T[4];
        for (int i = 0; i < 4; i++)
        {
            controls[i] = Button(board, "Control (" + i + ")", i, -1.5f, isStatic).GetComponent<T>();
        }
        return controls;
    }

    /// <summary>
    /// A StaticButtonScript button is a frame box over "buttonCollider", which holds the script
    /// and a box, over "Cylinder"; a ButtonScript button is a "Cylinder" with the script and the
    /// box. Returns the object the player touches.
    /// </summary>
    static GameObject Button(GameObject parent, string name, float x, float z, bool isStatic)
    {
        GameObject button = Make(name, parent, x, 0, z);
        if (isStatic)
        {
            Box(button, new Vector3(0.5f, 0.5f, 0.5f), false);
            button = Make("buttonCollider", button, 0, 0, 0);
            button.AddComponent<StaticButtonScript>();
        }
        GameObject cylinder = Make("Cylinder", button, 0, 0, 0);
        cylinder.AddComponent<MeshRenderer>();
        GameObject touched = isStatic ? button : cylinder;
        Box(touched, new Vector3(0.5f, 0.5f, 0.5f), false);
        if (!isStatic)
        {
            touched.AddComponent<ButtonScript>();
        }
        return touched;
    }

    static AudioClip[] Clips(string name)
    {
        AudioClip[] clips = new AudioClip[16];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AudioClip { name = name + " " + i };
        }
        return clips;
    }
}
