using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the scene the start builds and plays it frame by frame, as a player would.
/// </summary>
public class GameTests
{
    readonly SceneManager manager = Program.BuildScene();
    readonly List<Transform> lanes;

    public GameTests()
    {
        // Lane order follows holderForLanes' children, and MoveMarkerTo compares
        // Program.MarkerLane with a lane's index plus one.
        lanes = manager.holderForLanes.Cast<Transform>().ToList();
        Engine.Frame();
    }

    SpriteExpander Expander(Transform lane)
    {
        return lane.GetComponent<SpriteExpander>();
    }

    bool Grows(Transform lane)
    {
        return Expander(lane).expandToLeft || Expander(lane).expandToRight;
    }

    /// <summary>
    /// Pairs a lane with its icon by equal local y; Single throws if no icon or more than one
    /// shares that row.
    /// </summary>
    Transform IconOn(Transform lane)
    {
        return manager.spawnPoolForIcons.Cast<Transform>().Single(i => i.localPosition.y == lane.localPosition.y);
    }

    void MoveMarkerTo(Transform lane)
    {
        // Presses one key per frame: down while the marker's lane number is below the target's, up
        // while above.
        while (Program.MarkerLane(manager) != lanes.IndexOf(lane) + 1)
        {
            Engine.Frame(Program.MarkerLane(manager) < lanes.IndexOf(lane) + 1 ? "down" : "up");
        }
    }

    /// <summary>
    /// Moves the marker to the most grown lane past 5.7 and strikes it, until done.
    /// </summary>
    void PlayUntil(Func<bool> done)
    {
        // Asserting on each pass that the game-over screen is hidden makes a lost run fail the
        // test here.
        while (!done())
        {
            Assert.False(manager.gameOverScreen.activeSelf);
            // Strikes only lanes wider than 5.7, the widest first: of lanes at -6.1 and 5.9, the
            // -6.1 one is picked, and its left growth gives the key.
            Transform ready = lanes.Where(l => Grows(l) && Math.Abs(l.localScale.x) > 5.7f)
                .OrderByDescending(l => Math.Abs(l.localScale.x)).FirstOrDefault();
            if (ready == null)
            {
                Engine.Frame();
            }
            else
            {
                MoveMarkerTo(ready);
                Engine.Frame(Expander(ready).expandToLeft ? "left" : "right");
            }
        }
    }

    [Fact]
    public void StartShowsTheMainMenuWithTheMarkerOnTheMiddleLane()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("up\n"));

        Program.Main();

        // Expects the audio cue, then two menu status lines, both still on lane6 although the
        // input held up.
        Assert.Equal(
            new[] { "audio: play ludum", "main menu | score 0 | marker lane6", "main menu | score 0 | marker lane6" },
            output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal(2.31f, GameObject.Find("arrowsForMenus").transform.position.y);
    }

    [Fact]
    public void LoadingPutsTheArrowOnPlayAndTheScoreLabelOnSortingLayerZero()
    {
        SceneManager loading = Program.BuildScene();
        loading.liveScoreLabel.GetComponent<Renderer>().sortingLayerID = 3;
        Transform menus = new GameObject("menus").transform;
        menus.localPosition = new Vector3(0, 1, 0);
        // The parent setter keeps world position, so under a parent at y 1 a world y of 2.31 would
        // be a local y of 1.31; checking local y tells the two apart.
        loading.arrowsForMenus.transform.parent = menus;

        Engine.Frame();

        Assert.Equal(0, loading.liveScoreLabel.GetComponent<Renderer>().sortingLayerID);
        Assert.Equal(2.31f, loading.arrowsForMenus.transform.localPosition.y);
    }

    [Fact]
    public void SpaceStartsALevelOneRunWithTheMiddleThreeLanesGrowing()
    {
        // Raising the holder by 1 separates local from world y; the last assertion shows that
        // growth left every lane's local row as it was.
        manager.holderForLanes.localPosition = new Vector3(0, 1, 0);
        float[] rows = lanes.Select(l => l.localPosition.y).ToArray();
        Engine.Frame("space");
        Engine.Wait(2);

        Assert.False(manager.mainMenu.activeSelf);
        Assert.True(manager.tutorial1.activeSelf);
        Assert.Equal("0", manager.liveScoreLabel.GetComponent<TextMesh>().text);
        Assert.Equal(new[] { "lane5", "lane6", "lane7" }, lanes.Where(Grows).Select(l => l.gameObject.name));
        foreach (Transform lane in lanes.Where(Grows))
        {
            // After 100 frames each growing lane is about one unit wide, negative when growing
            // left, compared to one decimal place.
            Assert.Equal(Expander(lane).expandToLeft ? -1f : 1f, lane.localScale.x, 1);
            Assert.Equal(Expander(lane).expandToLeft ? "warrior" : "skeleton", IconOn(lane).gameObject.name);
            Assert.Equal(lane.localScale.x / 2, IconOn(lane).localPosition.x, 3);
        }
        Assert.Equal(rows, lanes.Select(l => l.localPosition.y));
    }

    [Fact]
    public void TheMarkerMovesOneLaneAndWrapsAtBothEnds()
    {
        Engine.Frame("space");
        // Five presses of up from lane6 reach y 3.9; a sixth wraps to -3.9, and down wraps back.
        for (int i = 0; i < 5; i++)
        {
            Engine.Frame("up");
        }
        Assert.Equal(3.9f, manager.playerLineMarker.transform.localPosition.y);

        Engine.Frame("up");
        Assert.Equal(-3.9f, manager.playerLineMarker.transform.localPosition.y);

        Engine.Frame("down");
        Assert.Equal(3.9f, manager.playerLineMarker.transform.localPosition.y);
    }

    [Fact]
    public void AStrikePastTheMarkScoresFlipsTheLaneAndLeavesBloodThenWaitsForItsCooldown()
    {
        // Offsetting the icon pool makes world and local y differ, so the blood check compares
        // world positions.
        manager.spawnPoolForIcons.localPosition = new Vector3(0, 1, 0);
        Engine.Frame("space");
        Engine.Wait(11.5f);
        // Of three lanes, two grow the same way.
        Transform[] same = lanes.Where(Grows).GroupBy(l => Expander(l).expandToLeft).First(g => g.Count() > 1).ToArray();
        bool left = Expander(same[0]).expandToLeft;
        string key = left ? "left" : "right";
        GameObject fill = left ? manager.coolDownFillLeft : manager.coolDownFillRight;
        MoveMarkerTo(same[0]);
        Vector3 monster = IconOn(same[0]).position;
        float before = same[0].localScale.x;

        Engine.Frame(left ? "right" : "left");
        Assert.Equal(0, manager.currentScore);

        Engine.Frame(key);
        // The score rises by the struck width truncated, e.g. -6.4 gives 6; the lane's scale is
        // halved and negated, its direction flips and its monster changes.
        Assert.Equal((int)Math.Abs(before), manager.currentScore);
        Assert.Equal(-before / 2, same[0].localScale.x, 1);
        Assert.Equal(!left, Expander(same[0]).expandToLeft);
        Assert.Equal(left ? "skeleton" : "warrior", IconOn(same[0]).gameObject.name);
        Vector3 blood = manager.bloodHolder.Cast<Transform>().Single().position;
        Assert.Equal(monster.x, blood.x, 1);
        Assert.Equal(monster.y, blood.y);
        // The side's cooldown fill empties at a strike, and a second strike with that key scores
        // nothing while it is empty.
        Assert.Equal(0, fill.transform.localScale.x);

        MoveMarkerTo(same[1]);
        int score = manager.currentScore;
        Engine.Frame(key);
        Assert.Equal(score, manager.currentScore);

        // 0.3 s is 15 frames; by then the fill is back to 1 and the key scores again.
        Engine.Wait(0.3f);
        Assert.Equal(1, fill.transform.localScale.x);
        Engine.Frame(key);
        Assert.True(manager.currentScore > score);
    }

    [Fact]
    public void ScoresAbove50And100RestartTheLargerLaneSets()
    {
        Engine.Frame("space");

        // Passing 50 gives level 2 and restarts lanes 3 to 9 near zero width; Range(3, 7) yields
        // seven numbers.
        PlayUntil(() => manager.currentScore > 50);
        Assert.Equal(2, manager.currentGameProgressLevel);
        Assert.False(manager.tutorial1.activeSelf);
        Assert.False(manager.level2MiddleLaneUnlocks.activeSelf);
        Assert.Equal(Enumerable.Range(3, 7).Select(n => "lane" + n), lanes.Where(Grows).Select(l => l.gameObject.name));
        Assert.All(lanes.Where(Grows), l => Assert.True(Math.Abs(l.localScale.x) < 0.1f));
        // Blood of the three replaced monsters and of the one struck.
        Assert.Equal(4, manager.bloodHolder.Cast<Transform>().Count());

        PlayUntil(() => manager.currentScore > 100);
        Assert.Equal(3, manager.currentGameProgressLevel);
        Assert.False(manager.level3MiddleLaneUnlocks.activeSelf);
        Assert.Equal(11, lanes.Count(Grows));
        Assert.Equal(8, manager.bloodHolder.Cast<Transform>().Count());
        Assert.All(lanes, l => Assert.True(Math.Abs(l.localScale.x) < 0.1f));
    }

    [Fact]
    public void AMonsterAtAWallEndsTheRunAndOnlyAHigherScoreRaisesTheHighScore()
    {
        // With no prefs file GetInt gives 0, so the first run's score becomes the high score.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Engine.Frame("space");
        PlayUntil(() => manager.currentScore > 50);
        int first = manager.currentScore;

        // Twenty seconds without a strike lets a monster reach a wall, ending the run at level 1
        // with every lane idle.
        Engine.Wait(20);
        Assert.True(manager.gameOverScreen.activeSelf);
        Assert.False(manager.holderForLanes.gameObject.activeSelf);
        Assert.Equal(1, manager.currentGameProgressLevel);
        Assert.DoesNotContain(lanes, Grows);
        Assert.Equal(first.ToString(), manager.gameoverScoreLabel.GetComponent<TextMesh>().text);
        Assert.Equal(first.ToString(), manager.gameoverHighScoreLabel.GetComponent<TextMesh>().text);

        Engine.Frame("space");
        Assert.True(manager.mainMenu.activeSelf);
        Assert.False(manager.gameOverScreen.activeSelf);
        Assert.True(manager.bloodHolder.Cast<Transform>().Count() > 3);
        Engine.Frame("return");
        // The strikes' blood is cleared; the three monsters replaced at the start leave theirs.
        Assert.Equal(3, manager.bloodHolder.Cast<Transform>().Count());
        Assert.Equal(new[] { "lane5", "lane6", "lane7" }, lanes.Where(Grows).Select(l => l.gameObject.name));
        Assert.All(lanes, l => Assert.True(Math.Abs(l.localScale.x) < 0.1f));
        Engine.Wait(20);
        Assert.Equal("0", manager.gameoverScoreLabel.GetComponent<TextMesh>().text);
        Assert.Equal(first.ToString(), manager.gameoverHighScoreLabel.GetComponent<TextMesh>().text);

        // The first space leaves game over for the menu, the second starts a run, which must beat
        // the stored score.
        Engine.Frame("space");
        Engine.Frame("space");
        PlayUntil(() => manager.currentScore > first);
        Engine.Wait(20);
        Assert.True(manager.gameOverScreen.activeSelf);
        Assert.Equal(manager.currentScore.ToString(), manager.gameoverHighScoreLabel.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TheScoreLabelBumpsThenReturnsToScaleOne()
    {
        Engine.Frame("space");
        // 0.14 s is 7 frames; the label grows past 1.05, shrinks over the next 5 frames and is
        // exactly 1 after 5 more.
        Engine.Wait(0.14f);
        float grown = manager.liveScoreLabel.transform.localScale.x;
        Assert.True(grown > 1.05f);

        Engine.Wait(0.1f);
        Assert.True(manager.liveScoreLabel.transform.localScale.x < grown);

        Engine.Wait(0.1f);
        Assert.Equal(new Vector3(1, 1, 1), manager.liveScoreLabel.transform.localScale);
    }

    [Fact]
    public void TheMenuWobbleTurnsEveryFourTenthsOfASecondAndStopsWhenStopped()
    {
        menuwobble wobble = manager.arrowsForMenus.GetComponent<menuwobble>();
        Transform arrows = manager.arrowsForMenus.transform;
        float start = arrows.localScale.y;

        // Frames subtracts 0.001 before rounding up, so 0.4 s is 20 frames even when the float
        // quotient lands just above 20.
        Engine.Wait(0.4f);
        Assert.Equal(start - 0.02f, arrows.localScale.y, 3);
        Engine.Wait(0.4f);
        Assert.Equal(start, arrows.localScale.y, 3);

        // After stopWobble the scale holds for 50 frames; startWobble changes it again within 20.
        wobble.stopWobble();
        Vector3 stopped = arrows.localScale;
        Engine.Wait(1);
        Assert.Equal(stopped, arrows.localScale);

        wobble.startWobble();
        Engine.Wait(0.4f);
        Assert.NotEqual(stopped, arrows.localScale);
    }
}
