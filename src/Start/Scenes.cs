/*
 * Builds the Menu, Map and Custom scenes in code and registers each builder with Engine, which
 * runs the builder on LoadScene. A builder creates named placeholder objects with Obj, adds the
 * game's scripts, and sets their public fields and button handlers directly. Objects meant as
 * prefabs go through Engine.MakePrefab, which takes them out of the scene list so they get no
 * messages. Program finds controls by the names given here, so renaming an object changes the
 * command that reaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// What the scene files held: the Menu, Map and Custom scenes and their prefabs, built from blank
/// placeholder objects that carry only the components the scripts use.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Map"] = Map;
        Engine.scenes["Custom"] = Custom;
    }

    /// <summary>
    /// The position is local to the parent, and with no parent it is the world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// MakePrefab removes only the hierarchy present at the call, so every child must be attached
    /// first. A child added afterwards would stay in the scene.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A prefab with a box of its own size.</summary>
    static Transform Block(string tag, Vector3 scale)
    {
        GameObject go = Obj(tag, tag: tag);
        // The scale is the only difference between blocks: Map's walls use 1x4x1, and every other
        // block built here is a unit cube.
        go.transform.localScale = scale;
        go.AddComponent<BoxCollider>();
        return Prefab(go).transform;
    }

    /// <summary>A root with a child tagged Potion holding the box.</summary>
    static GameObject Potion()
    {
        GameObject root = Obj("Potion");
        // Only the child carries the Potion tag and the box, so a search for the tag or a hit on
        // the box finds Bottle, not the root.
        Obj("Bottle", root.transform, tag: "Potion").AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        return Prefab(root);
    }

    static Canvas Canvas(string name) => Obj(name).AddComponent<Canvas>();

    static Button Btn(Canvas canvas, string name, Action onClick = null)
    {
        Button button = Obj(name, canvas.transform).AddComponent<Button>();
        // Assigning replaces any earlier handler. Left null, the button is still found by Click
        // but invoking it does nothing.
        button.onClick = onClick;
        return button;
    }

    static void Menu()
    {
        // cam1 is the only object in this scene tagged MainCamera, so Camera.main returns it while
        // it is enabled.
        Camera cam1 = Obj("cam1", null, new Vector3(0, 5, -10), "MainCamera").AddComponent<Camera>();
        GameObject rig = Obj("Rig", null, new Vector3(0, 1, 520));
        rig.AddComponent<MoveBody>();
        // As a child of Rig at (0,1,520), cam2 stands at (0,2,520) in the world.
        GameObject cam2Object = Obj("cam2", rig.transform, new Vector3(0, 1, 0));
        Camera cam2 = cam2Object.AddComponent<Camera>();
        cam2Object.AddComponent<MoveCamera>().camera = cam2;
        GameObject figure = Obj("Figure", null, new Vector3(0, 0, 525));
        figure.AddComponent<Animator>();
        figure.AddComponent<MovingFigure>();
        GameObject maze = Obj("Maze", null, new Vector3(0, 0, -250));
        GenerateVisualMap visual = maze.AddComponent<GenerateVisualMap>();
        visual.TilePrefab = Block("Tile", Vector3.one);
        visual.WallPrefab = Block("Wall", Vector3.one);
        visual.mapSize = new Vector3(30, 0, 30);
        GameObject helicopter = Obj("Helicopter", null, new Vector3(0, 0, -180));

        Canvas menu = Canvas("Menu"), options = Canvas("Options");
        Button play = Btn(menu, "Play");
        PlayButton playButton = play.gameObject.AddComponent<PlayButton>();
        playButton.cam1 = cam1;
        playButton.cam2 = cam2;
        HelicopterMove fly = play.gameObject.AddComponent<HelicopterMove>();
        fly.helicopter = helicopter;
        fly.maze = maze;
        // The += keeps PlayButton's handler first, so one click runs both in that order. An
        // exception in the first stops the second, and Program prints it.
        play.onClick = playButton.onClick;
        play.onClick += fly.onClick;
        Button option = Btn(menu, "Option");
        OptionButton optionButton = option.gameObject.AddComponent<OptionButton>();
        optionButton.targetCanvas = options;
        // Option and Back are given the same two canvases in opposite roles.
        optionButton.thisCanvas = menu;
        option.onClick = optionButton.change;
        Button create = Btn(menu, "Create");
        create.onClick = create.gameObject.AddComponent<CreateButton>().onClick;
        Button exit = Btn(menu, "Exit");
        exit.onClick = exit.gameObject.AddComponent<exitButton>().exit;
        SelectMap select = menu.gameObject.AddComponent<SelectMap>();
        // Each map button is both a clickable control named here and an object stored in
        // SelectMap's matching field.
        select.defaultMap = Btn(menu, "Default", select.defaultClick).gameObject;
        select.map1 = Btn(menu, "Map1", select.map1Click).gameObject;
        select.map2 = Btn(menu, "Map2", select.map2Click).gameObject;
        select.map3 = Btn(menu, "Map3", select.map3Click).gameObject;

        VSync vsync = options.gameObject.AddComponent<VSync>();
        vsync.FpsText = Obj("FPS", options.transform).AddComponent<Text>();
        vsync.toggle = Obj("VSync", options.transform).AddComponent<Toggle>();
        vsync.resolutionList = Obj("Resolution", options.transform).AddComponent<Dropdown>();
        vsync.qualityList = Obj("Quality", options.transform).AddComponent<Dropdown>();
        // Both lists start empty, so VSync receives non-null lists.
        vsync.resolutionLists = new List<string>();
        vsync.qualityLists = new List<string>();
        // The Apply buttons are kept only by name and are reached with "click Apply Resolution" or
        // "click Apply Quality".
        Btn(options, "Apply Resolution", vsync.clickResolution);
        Btn(options, "Apply Quality", vsync.clickQuality);
        Button back = Btn(options, "Back");
        BackButton backButton = back.gameObject.AddComponent<BackButton>();
        backButton.targetCanvas = menu;
        backButton.thisCanvas = options;
        back.onClick = backButton.change;
    }

    /// <summary>A player or enemy: tag, box, rigidbody, animator and Target.</summary>
    static GameObject Body(string tag, Vector3 center, Vector3 size, GameObject explosion)
    {
        GameObject go = Obj(tag, tag: tag);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        go.AddComponent<Animator>();
        Target target = go.AddComponent<Target>();
        target.target = go.AddComponent<Rigidbody>();
        target.explosion = explosion;
        return go;
    }

    static void Map()
    {
        GameObject smoke = Obj("Smoke");
        smoke.AddComponent<SmokeParticles>().extinguishSounds = new[] { new AudioClip("Extinguish 1"), new AudioClip("Extinguish 2") };
        smoke.AddComponent<AudioSource>();
        smoke.AddComponent<ParticleSystem>();
        smoke.AddComponent<ExtinguishableParticleSystem>();
        GameObject explosion = Obj("Explosion");
        explosion.AddComponent<ExplosionPhysicsForce>();
        explosion.AddComponent<ParticleSystemMultiplier>();
        explosion.AddComponent<ParticleSystem>();
        // Fire is a child of Explosion, so making Explosion a prefab below removes Fire from the
        // scene too.
        GameObject fire = Obj("Fire", explosion.transform);
        fire.AddComponent<Light>();
        fire.AddComponent<FireLight>();

        // The player's box stays below the camera the script puts 2 above it; the enemy's is tall
        // enough for level shots from the camera, and it stands above the tiles the enemy shoots over.
        GameObject player = Body("Player", new Vector3(0, 0.5f, 0), new Vector3(0.6f, 1, 0.6f), explosion);
        GameObject shield = Obj("Shield", player.transform);
        // The shield starts inactive inside the player prefab.
        shield.SetActive(false);
        player.AddComponent<MovingPlayer>().shield = shield;
        Obj("Gun", player.transform, new Vector3(0, 1, 0)).AddComponent<InstantiateSmoke>().smokePrefabs = smoke;
        GameObject enemy = Body("Enemy", new Vector3(0, 1.7f, 0), new Vector3(0.8f, 4, 0.8f), explosion);
        // The marker becomes a prefab at once, before PathFinding's field takes it. Its Path tag
        // ranks it above tiles and walls on the printed map.
        enemy.AddComponent<PathFinding>().WallPrefab = Prefab(Obj("Marker", tag: "Path"));
        enemy.AddComponent<EnemyAttack>();
        enemy.AddComponent<InstantiateSmoke>().smokePrefabs = smoke;
        enemy.AddComponent<MovingEnemy>();
        // These become prefabs only after all their children exist. While the builder runs they
        // receive no Awake either, since LoadScene sends Awake only once the builder returns.
        foreach (GameObject prefab in new[] { smoke, explosion, player, enemy }) Prefab(prefab);

        GenerateMap generate = Obj("GenerateMap").AddComponent<GenerateMap>();
        generate.TilePrefab = Block("Tile", Vector3.one);
        generate.WallPrefab = Block("Wall", new Vector3(1, 4, 1));
        generate.potion = Potion().transform;
        generate.player = player;
        generate.enemy = enemy;
        generate.mapSize = new Vector3(30, 0, 30);
        GameObject camera = Obj("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<FiringGun>();
        GameObject minimap = Obj("Minimap", null, new Vector3(0, 40, 0));
        // A 90 degree turn about x points the camera's forward (0,0,1) at (0,-1,0), so from 40 up
        // it looks straight down.
        minimap.transform.rotation = Quaternion.Euler(90, 0, 0);
        minimap.AddComponent<Camera>();
        minimap.AddComponent<MovingMinimapCamera>();
        Image filter = Obj("Filter", Canvas("HUD").transform).AddComponent<Image>();
        // The zone starts over the whole arena, so every spawn starts inside it.
        GameObject zone = Obj("Zone", null, new Vector3(-0.5f, 0, -0.5f), "Zone");
        zone.transform.localScale = new Vector3(30, 10, 30);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<MovingZone>().filter = filter;
    }

    static void Custom()
    {
        GenerateCustomMap generate = Obj("GenerateCustomMap").AddComponent<GenerateCustomMap>();
        generate.TilePrefab = Block("Tile", Vector3.one);
        generate.WallPrefab = Block("Wall", Vector3.one);
        generate.mapSize = new Vector3(40, 0, 40);
        // Straight down on the grid: at 1920x1080 a cell is 30 pixels, column j at x 675 + 30 j and
        // row i at y 255 + 30 i.
        GameObject camera = Obj("Camera", null, new Vector3(-10.5f, 31.677f, -10.5f), "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        DesignTool tool = Obj("DesignTool").AddComponent<DesignTool>();
        // The tool's camera is the one tagged MainCamera, so Camera.main and the tool share one
        // view.
        tool.camera = camera.AddComponent<Camera>();
        // The tool places walls from the same prefab the generator uses.
        tool.wall = generate.WallPrefab.gameObject;
        // This Potion prefab is built for this scene alone and is separate from the one in Map.
        tool.potion = Potion();
        tool.correctCursor = Obj("Valid Cursor");
        tool.falseCursor = Obj("Invalid Cursor");
        tool.cursorTexture = new Texture2D("Remove Cursor");
        Obj("EventSystem").AddComponent<EventSystem>();
        Canvas tools = Canvas("Tools");
        Btn(tools, "Add Wall", tool.clickAddWall);
        Btn(tools, "Remove", tool.clickRemoveWall);
        Btn(tools, "Add Potion", tool.clickAddPotion);
        // Menu's Exit button lives in another scene, so "click Exit" here reaches only this one.
        Btn(tools, "Exit", tool.clickExit);
    }
}
