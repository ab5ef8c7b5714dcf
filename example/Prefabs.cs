// The start: the prefabs of the game (assets: they get no messages until instantiated), made
// with blank placeholder art. Sizes are in world units (camera: orthographic size 5, so the
// view is 17.8 x 10 units).
using UnityEngine;

static class Prefabs
{
    /// <summary>How many coins a block of each difficulty carries, and its obstacles.</summary>
    static readonly int[] coinsByDifficulty = { 5, 6, 7, 8 };

    /// <summary>
    /// Block prefabs for BlocksController.Blocks: three easy, two normal, two hard and one
    /// extreme. The extreme one comes first: a block's index carries its mirroring as a sign, so
    /// block 0 is never mirrored, and extreme blocks are the rarest.
    /// </summary>
    public static GameObject[] Blocks()
    {
        var kinds = new[]
        {
            global::Block.Difficult.EXTREME,
            global::Block.Difficult.EASY, global::Block.Difficult.EASY, global::Block.Difficult.EASY,
            global::Block.Difficult.NORMAL, global::Block.Difficult.NORMAL,
            global::Block.Difficult.HARD, global::Block.Difficult.HARD,
        };
        var blocks = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            int variant = 0;
            for (int j = 0; j < i; j++) if (kinds[j] == kinds[i]) variant++;
            blocks[i] = Engine.MakePrefab(Block(kinds[i], variant));
        }
        return blocks;
    }

    /// <summary>
    /// A block 12 units long from its origin: the ground piece and a decor (ImgIndex 0 and 1,
    /// re-skinned per world by SortingScript), a row of coins in a gentle arc
    /// up 1.5 to 1.8 units (above the plane's level flight at 0: one stroke drawn up to them
    /// lifts the plane into them), and obstacles below (a stroke drawn down into them crashes). Turned 180 degrees about y it lies mirrored, to
    /// the left of its origin.
    /// </summary>
    public static GameObject Block(Block.Difficult difficult, int variant)
    {
        var root = Kit.Obj("Block " + difficult.ToString().ToLower() + " " + variant);
        var block = root.AddComponent<Block>();
        block.difficult = difficult;
        root.AddComponent<SortingScript>();
        root.AddComponent<Destroyer>();

        var ground = Kit.SpriteObj("Ground", root.transform, 6f, -4.4f, 12f, 1.2f);
        ground.gameObject.AddComponent<ImgIndex>().index = 0;
        var decor = Kit.SpriteObj("Decor", root.transform, 3f + 3f * variant, -3.4f, 2f, 1f);
        decor.gameObject.AddComponent<ImgIndex>().index = 1;

        int coins = coinsByDifficulty[(int)difficult];
        for (int k = 0; k < coins; k++)
        {
            float x = 1.5f + 9f * k / (coins - 1);
            float y = 1.5f + 0.3f * Mathf.Sin(Mathf.PI * k / (coins - 1));
            Coin("Coin " + k, root.transform, x, y);
        }

        // Obstacles: a rock rising from the ground to 0.6 below the plane's level flight; harder
        // blocks also get one hanging from the top, above the coins.
        Obstacle("Obstacle", root.transform, 4f + 2f * variant, -2.4f, 1f, 3.6f);
        if (difficult >= global::Block.Difficult.HARD)
            Obstacle("Obstacle 2", root.transform, 9f, 4.4f, 1f, 2.4f);
        return root;
    }

    static void Coin(string name, Transform parent, float x, float y)
    {
        var sr = Kit.SpriteObj(name, parent, x, y, 0.6f, 0.6f);
        var go = sr.gameObject;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 0.4f;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        go.AddComponent<CoinDestroyer>();
    }

    static void Obstacle(string name, Transform parent, float x, float y, float w, float h)
    {
        var sr = Kit.SpriteObj(name, parent, x, y, w, h);
        var box = sr.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        sr.gameObject.AddComponent<Edge>();
    }

    /// <summary>
    /// The three planes (GamePrefsManager.plane): tag "Player", layer 14, the movement scripts,
    /// the Death animation event, a spinning propeller and the inactive "Magnet Field".
    /// </summary>
    public static GameObject[] Planes()
    {
        var planes = new GameObject[3];
        for (int i = 0; i < planes.Length; i++)
            planes[i] = Engine.MakePrefab(Plane(i));
        return planes;
    }

    static GameObject Plane(int i)
    {
        var root = Kit.Obj("Plane " + i);
        root.tag = "Player";
        root.layer = (int)TagAndLayer.Magnet;
        root.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("plane " + i, 1.2f, 0.6f);
        root.AddComponent<Rigidbody2D>();
        var poly = root.AddComponent<PolygonCollider2D>();
        poly.points = new[] { new Vector2(-0.6f, -0.3f), new Vector2(0.6f, -0.3f), new Vector2(0.6f, 0.3f), new Vector2(-0.6f, 0.3f) };
        // The Death clip ends with an event that removes the plane.
        root.AddComponent<Animator>().AddEvent("Death", 0.5f, "DestroyPlayer");

        var follow = root.AddComponent<FollowWaypointsScript>();
        follow.movementSpeed = 4f;
        follow.minSpeed = 4f;
        follow.maxSpeed = 7f + i;      // must differ from 4 (FollowWaypointsScript divides by it)
        follow.acceleration = 2f;

        var player = root.AddComponent<Player>();
        player.waypointScript = follow;

        var propeller = Kit.SpriteObj("Propeller", root.transform, 0.62f, 0f, 0.1f, 0.6f);
        follow.animPropeller = propeller.gameObject.AddComponent<Animator>();
        propeller.gameObject.AddComponent<sylaro_rotate>().rotate_x = 720f;

        var field = Kit.Obj("Magnet Field", root.transform);
        field.tag = "Player";
        var circle = field.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 6.5f;
        // Its own kinematic body, as a layer of its own would in Unity: the field catches coins
        // (they see a "Player" collider) but its contacts do not reach Player's own
        // OnTriggerEnter2D, which would otherwise take the magnet twice and end the mission as
        // soon as the field touches the end border, then again when the plane does.
        field.AddComponent<Rigidbody2D>().isKinematic = true;
        var fieldImage = Kit.SpriteObj("Field", field.transform, 0, 0, 13f, 13f);
        fieldImage.gameObject.AddComponent<Animator>();
        // The magnet's time left, shown over the plane (in screen space) while the field is on.
        Kit.Text("TimeMagnet", field.transform, "", 0, 0, 100, 40).gameObject.AddComponent<TimeMagnetUI>();
        field.SetActive(false);
        return root;
    }

    /// <summary>The magnet pickup (MissionManager.Magnet): layer 14, bobbing.</summary>
    public static GameObject Magnet()
    {
        var sr = Kit.SpriteObj("Magnet", null, 0, 0, 0.8f, 0.8f);
        var go = sr.gameObject;
        go.layer = (int)TagAndLayer.Magnet;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 0.5f;
        go.AddComponent<Animator>();
        go.AddComponent<MagnetDestroyer>();
        go.AddComponent<VerticalWiggling>();
        return Engine.MakePrefab(go);
    }

    /// <summary>The end border: a tall trigger tagged "EndMission", with a flag facing the
    /// camera.</summary>
    public static GameObject EndBorder(float x = 0)
    {
        var go = Kit.Obj("End Mission Border", null, x, 0, 0.15f);
        go.tag = "EndMission";
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1f, 30f);
        var flag = Kit.SpriteObj("Flag", go.transform, 0, 0, 0.5f, 10f);
        flag.gameObject.AddComponent<BillBoard>();
        return go;
    }

    /// <summary>DrawLineMouseSE's line, tagged "Line".</summary>
    public static GameObject Line()
    {
        var go = Kit.Obj("Line");
        go.tag = "Line";
        var lr = go.AddComponent<LineRenderer>();
        lr.startWidth = 0.15f;
        lr.endWidth = 0.15f;
        go.AddComponent<DrawingLine>();
        return Engine.MakePrefab(go);
    }

    /// <summary>
    /// A world's parallax background (MissionManager.Background): child 0 is the ground, whose
    /// ImgIndex tiles take the world's land sprites; the other layers scroll slower and loop.
    /// The sky moves with the camera and scrolls its texture.
    /// </summary>
    public static GameObject Background(string world)
    {
        var root = Kit.Obj("Background " + world);
        root.AddComponent<SortingParallaxScript>();

        var ground = Layer("Ground", root.transform, 1f, -3.4f, 20f, 1.5f, 4);
        ground.ground = true;
        for (int k = 0; k < ground.transform.childCount; k++)
            ground.transform.GetChild(k).gameObject.AddComponent<ImgIndex>().index = k % 3;

        Layer("Hills", root.transform, 2f, -1.5f, 20f, 3f, 3);
        Layer("Clouds", root.transform, 4f, 3f, 20f, 2f, 3);

        var sky = Kit.SpriteObj("Sky", root.transform, 0, 0.8f, 18f, 10f);
        sky.transform.localPosition = new Vector3(0, 0.8f, 5f);
        var skyScroll = sky.gameObject.AddComponent<ScrollingScriptSE>();
        skyScroll.ratio = 1f;
        var uv = sky.gameObject.AddComponent<sylaro_UVScroller>();
        uv.speedX = 0.02f;
        uv.speedY = 0f;
        return Engine.MakePrefab(root);
    }

    static ScrollingScriptSE Layer(string name, Transform parent, float ratio, float y, float w, float h, int tiles)
    {
        var layer = Kit.Obj(name, parent, 0, y, 1f);
        var scrolling = layer.AddComponent<ScrollingScriptSE>();
        scrolling.ratio = ratio;
        scrolling.isLooping = true;
        for (int k = 0; k < tiles; k++)
            Kit.SpriteObj(name + " " + k, layer.transform, -w + w * k, 0, w, h);
        return scrolling;
    }

    /// <summary>The star marks under a mission button (SubMenuManager.prefab_MisStatus).</summary>
    public static GameObject MissionStatus()
    {
        var go = Kit.UI("Mission_Status", null, 0, 0, 200, 60);
        for (int i = 0; i < 3; i++)
            Kit.Image("Star " + i, go.transform, -60 + 60 * i, 0, 50, 50);
        return Engine.MakePrefab(go);
    }

    /// <summary>The pooled audio source (AudioContainer.AudioSource).</summary>
    public static GameObject AudioSource()
    {
        var go = Kit.Obj("Audio Source");
        go.AddComponent<AudioSource>();
        return Engine.MakePrefab(go);
    }
}
