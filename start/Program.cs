/*
 * Builds a scene of blank objects wired into a SceneManager, then drives it from standard input
 * and prints one status line after every step. BuildScene resets the engine and creates lanes,
 * menus, labels, prefabs and walls. Main runs one frame so each behaviour's Start and first Update
 * happen, then reads lines until input ends. A line that parses as a number lets that many seconds
 * pass, and any other line becomes the key pressed in a single frame. Describe reads back the
 * menus, labels, marker and growing lanes through MarkerLane and MonsterOn.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: builds in code the scene that SceneManager and the scripts expect, then runs
/// frames from typed lines and prints what the screen shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager manager = BuildScene();
        Engine.Frame();
        Console.WriteLine(Describe(manager));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            float seconds;
            // Parsing uses the invariant culture, so "0.5" means half a second on any machine; at
            // 50 frames a second, "0.5" runs 25 frames and "1" runs 50.
            if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Engine.Wait(seconds);
            }
            else
            {
                // Trimming lets a key name typed with stray spaces still match the exact
                // comparison in Input.GetKeyDown.
                Engine.Frame(line.Trim());
            }
            Console.WriteLine(Describe(manager));
        }
    }

    /// <summary>
    /// Art is left out: every object is a blank placeholder. SceneManager comes first, so the lanes
    /// it shows update in the same frame.
    /// </summary>
    public static SceneManager BuildScene()
    {
        Engine.Reset();
        // The object must be named SceneManager because outerWall finds it by that name with
        // GameObject.Find, which only returns objects active in the hierarchy.
        SceneManager manager = new GameObject("SceneManager").AddComponent<SceneManager>();
        manager.bloodHolder = new GameObject("bloodholder").transform;
        manager.holderForLanes = new GameObject("holderForLanes").transform;
        manager.spawnPoolForIcons = new GameObject("spawnPoolForIcons").transform;
        for (int i = 0; i < 11; i++)
        {
            // Lanes run down from y 3.9 for lane1 in steps of 0.78, so lane11 sits at -3.9; each
            // starts with zero x scale.
            GameObject lane = Place("lane" + (i + 1), manager.holderForLanes, 0, 3.9f - 0.78f * i);
            lane.transform.localScale = new Vector3(0, 0.5f, 1);
            lane.AddComponent<SpriteExpander>();
            // Reflection looks up the public field named after the lane, so SceneManager needs
            // fields lane1 to lane11; a missing one makes GetField return null and SetValue throw.
            typeof(SceneManager).GetField(lane.name).SetValue(manager, lane);
        }

        manager.playerLineMarker = new GameObject("playerLineMarker");
        manager.mainMenu = new GameObject("mainMenu");
        manager.arrowsForMenus = new GameObject("arrowsForMenus");
        manager.arrowsForMenus.AddComponent<menuwobble>();
        manager.gameOverScreen = new GameObject("gameOverScreen");
        manager.tutorial1 = new GameObject("tutorial1");
        // Only the tutorial starts hidden; the other menus begin active.
        manager.tutorial1.SetActive(false);
        manager.level2MiddleLaneUnlocks = new GameObject("level2MiddleLaneUnlocks");
        manager.level3MiddleLaneUnlocks = new GameObject("level3MiddleLaneUnlocks");

        manager.liveScoreLabel = Label("liveScoreLabel", null);
        manager.liveScoreLabel.AddComponent<scoreBump>();
        // Component.renderer only finds a Renderer that is on the same object, so the label gets
        // one here.
        manager.liveScoreLabel.AddComponent<Renderer>();
        manager.liveScoreLabel.AddComponent<fixZsort>();
        manager.gameoverScoreLabel = Label("gameoverScoreLabel", manager.gameOverScreen.transform);
        manager.gameoverHighScoreLabel = Label("gameoverHighScoreLabel", manager.gameOverScreen.transform);
        manager.coolDownFillLeft = Place("coolDownFillLeft", null, -6.66f, -4.72f);
        manager.coolDownFillRight = Place("coolDownFillRight", null, 6.7f, -4.72f);

        // Prefabs sit under an inactive holder, so the scene neither updates nor finds them.
        GameObject prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        // Each prefab carries its speed and a 0.5 by 0.5 box; Instantiate copies its components
        // and scale onto a new object with no parent, so the copy is active.
        manager.pitlord = Monster("pitlord", 1.5f, prefabs);
        manager.skeleton = Monster("skeleton", 0.5f, prefabs);
        manager.ogre = Monster("ogre", 1f, prefabs);
        manager.warrior = Monster("warrior", 0.5f, prefabs);
        manager.wizzard = Monster("wizzard", 1f, prefabs);
        manager.druid = Monster("druid", 1.5f, prefabs);
        manager.blood = Place("blood", prefabs.transform, 0, 0);

        // A monster stands at half its lane's scale, so a lane passes 5.7 before it meets a wall.
        Wall("leftWall", -4.5f);
        // With walls 1 wide at x 4.5 and monster boxes 0.5 wide, the boxes overlap once a
        // monster's centre is within 0.75 of a wall, past x 3.75 on the right.
        Wall("rightWall", 4.5f);
        return manager;
    }

    static GameObject Place(string name, Transform parent, float x, float y)
    {
        GameObject placed = new GameObject(name);
        // The parent is set before the local position, so x and y are taken relative to the
        // parent, or as the world position when the parent is null.
        placed.transform.parent = parent;
        placed.transform.localPosition = new Vector3(x, y, 0);
        return placed;
    }

    static void Wall(string name, float x)
    {
        GameObject wall = Place(name, null, x, 0);
        // The 9-tall box spans y -4.5 to 4.5, so it reaches every lane row.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 9);
        wall.AddComponent<outerWall>();
    }

    static GameObject Label(string name, Transform parent)
    {
        GameObject label = Place(name, parent, 0, 0);
        label.AddComponent<TextMesh>().text = "0";
        return label;
    }

    static GameObject Monster(string name, float speed, GameObject prefabs)
    {
        GameObject monster = Place(name, prefabs.transform, 0, 0);
        monster.AddComponent<speedHolder>().speed = speed;
        monster.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return monster;
    }

    /// <summary>
    /// One line: the menus shown, the score label, the marker's lane, and each growing lane's x
    /// scale with the monster on its row.
    /// </summary>
    public static string Describe(SceneManager manager)
    {
        List<string> parts = new List<string>();
        if (manager.mainMenu.activeSelf)
        {
            parts.Add("main menu");
        }
        if (manager.gameOverScreen.activeSelf)
        {
            parts.Add("game over: score " + Text(manager.gameoverScoreLabel) + ", high score " + Text(manager.gameoverHighScoreLabel));
        }
        if (manager.tutorial1.activeSelf)
        {
            parts.Add("tutorial");
        }
        parts.Add("score " + Text(manager.liveScoreLabel));
        parts.Add("marker lane" + MarkerLane(manager));
        foreach (Transform lane in manager.holderForLanes)
        {
            SpriteExpander expander = lane.GetComponent<SpriteExpander>();
            // A lane is listed only while the lane holder is active and the lane's expander is
            // growing it to either side.
            if (manager.holderForLanes.gameObject.activeSelf && (expander.expandToLeft || expander.expandToRight))
            {
                // Scales print with two decimals in the invariant culture, so the output does not
                // depend on the machine's locale.
                parts.Add(lane.gameObject.name + " " + lane.localScale.x.ToString("0.00", CultureInfo.InvariantCulture) + " " + MonsterOn(manager, lane));
            }
        }
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// Lanes are numbered 1 to 11 from the top, 0.78 apart from y 3.9.
    /// </summary>
    public static int MarkerLane(SceneManager manager)
    {
        // Rounding absorbs float drift. For y 0.78, (3.9 - 0.78) / 0.78 = 4, plus 1 gives lane 5,
        // and Describe prints it with no space, as "marker lane5".
        return (int)Math.Round((3.9f - manager.playerLineMarker.transform.localPosition.y) / 0.78f) + 1;
    }

    static string MonsterOn(SceneManager manager, Transform lane)
    {
        foreach (Transform icon in manager.spawnPoolForIcons)
        {
            // Only an exact match of y counts, and the first such icon in the pool's child order
            // is the one reported.
            if (icon.localPosition.y == lane.localPosition.y)
            {
                return icon.gameObject.name;
            }
        }
        return "none";
    }

    static string Text(GameObject label)
    {
        // Every label built here has a TextMesh, so this lookup finds one.
        return label.GetComponent<TextMesh>().text;
    }
}
