/*
 * Runs the whole game: a main menu, a play state and a game-over screen, switched by changeStateTo
 * with states 0, 1 and 3. During play each lane's SpriteExpander keeps stretching a bar left or
 * right under the monster it carries. The player moves a marker across the 11 lanes and presses
 * the arrow key matching a lane's direction; once that bar is long enough it is flipped and
 * shortened for points. Passing 50 and then 100 points widens the live lanes from 3 to 7 to 11 and
 * rerolls them. Each side key has a short cooldown coroutine, weHitTheOuterWall ends the run, and
 * the best score is kept in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// The eleven lanes, top to bottom; Start copies them into linesLevel3 in this order, so laneN
    /// sits at index N-1 and lines up with playerLinePositions.
    /// </summary>
    public GameObject lane1;
    public GameObject lane2;
    public GameObject lane3;
    public GameObject lane4;
    public GameObject lane5;
    public GameObject lane6;
    public GameObject lane7;
    public GameObject lane8;
    public GameObject lane9;
    public GameObject lane10;
    public GameObject lane11;

    public enum monsterOnLine
    {
        OGRE,
        SKELETON,
        PITLORD,
        WIZZARD,
        WARRIOR, 
        DRUID 
    }

    public GameObject pitlord;
    public GameObject skeleton;
    public GameObject ogre;
    public GameObject warrior;
    public GameObject wizzard;
    public GameObject druid;

    /// <summary>
    /// Marker y values for the eleven lanes, 0.78 apart from 3.9 down to -3.9, with index 5 the
    /// middle lane at 0. The same index is used into linesLevel3, so both arrays must stay 11 long
    /// and in the same order.
    /// </summary>
    float[] playerLinePositions = { 3.9f, 3.12f,
                                    2.34f, 1.56f,
                                    0.78f, 0f, -0.78f,
                                    -1.56f, -2.34f,
                                    -3.12f, -3.9f};

    /// <summary>
    /// Index of the lane under the marker, 0 to 10; starts on the middle lane.
    /// </summary>
    int currentPlayerLinePos = 5;

    public GameObject playerLineMarker;

    /// <summary>
    /// Lane sets per progress level; the smaller ones are centred subsets of linesLevel3,
    /// lane5-lane7 for level 1 and lane3-lane9 for level 2.
    /// </summary>
    GameObject[] linesLevel3 = new GameObject[11];
    GameObject[] linesLevel2 = new GameObject[7];
    GameObject[] linesLevel1 = new GameObject[3];
    /// <summary>
    /// The lane set in play, chosen by startGameWithRandomLines; turnOnGameOverMenu iterates it, so
    /// a game must have started before the first game over.
    /// </summary>
    GameObject[] currentLines;


    public GameObject gameOverScreen;
    public GameObject arrowsForMenus;

    Vector3 arrowsMenuInEndScreenPosition = new Vector3(0, 0, 0);
    Vector3 arrowsPlayInMainMenu = new Vector3(0, 2.31f, 0);
    Vector3 arrowsHowtoInMainMenu = new Vector3(0, 1.49f, 0);

    public Transform spawnPoolForIcons;
    public Transform holderForLanes;
    public GameObject mainMenu;

    /// <summary>
    /// Monster prefabs per level, filled in Start over whatever the Inspector set. In each array
    /// the first half are monsters whose lane expands right and the second half those whose lane
    /// expands left, an ordering both startGameWithRandomLines and handleNewLineSpawning depend on.
    /// </summary>
    public GameObject[] armyLevel1 = new GameObject[2];
    public GameObject[] armyLevel2 = new GameObject[4];
    public GameObject[] armyLevel3 = new GameObject[6];

    public GameObject liveScoreLabel;
    public int currentScore = 0;
    public GameObject gameoverScoreLabel;
    public GameObject gameoverHighScoreLabel;

    //Tutorial shit
    public GameObject level2MiddleLaneUnlocks;
    public GameObject level3MiddleLaneUnlocks;

    /// <summary>
    /// 1, 2 or 3; decides which lanes are live and which army is drawn from. updateScoreWith raises
    /// it and turnOnGameOverMenu puts it back to 1.
    /// </summary>
    public int currentGameProgressLevel = 1;

    public GameObject tutorial1;

    /// <summary>
    /// Puts the marker on the middle lane, builds the lane and army tables, starts the "ludum"
    /// audio item through AudioController and opens the main menu; the tables must be filled before
    /// changeStateTo can start a game.
    /// </summary>
    void Start()
    {
        Vector3 playerLineMarkerCurrentPosition = playerLineMarker.transform.localPosition;
        playerLineMarker.transform.localPosition = new Vector3(
            playerLineMarkerCurrentPosition.x,
            playerLinePositions[currentPlayerLinePos],
            playerLineMarkerCurrentPosition.z);

        linesLevel3[0] = lane1;
        linesLevel3[1] = lane2;
        linesLevel3[2] = lane3;
        linesLevel3[3] = lane4;
        linesLevel3[4] = lane5;
        linesLevel3[5] = lane6;
        linesLevel3[6] = lane7;
        linesLevel3[7] = lane8;
        linesLevel3[8] = lane9;
        linesLevel3[9] = lane10;
        linesLevel3[10] = lane11;

        linesLevel2[0] = lane3;
        linesLevel2[1] = lane4;
        linesLevel2[2] = lane5;
        linesLevel2[3] = lane6;
        linesLevel2[4] = lane7;
        linesLevel2[5] = lane8;
        linesLevel2[6] = lane9;

        linesLevel1[0] = lane5;
        linesLevel1[1] = lane6;
        linesLevel1[2] = lane7;

        AudioController.Play("ludum");

        armyLevel3[0] = pitlord;
        armyLevel3[1] = skeleton;
        armyLevel3[2] = ogre;
        armyLevel3[3] = warrior;
        armyLevel3[4] = wizzard;
        armyLevel3[5] = druid;

        armyLevel1[0] = skeleton;
        armyLevel1[1] = warrior;

        armyLevel2[0] = skeleton;
        armyLevel2[1] = ogre;
        armyLevel2[2] = warrior;
        armyLevel2[3] = wizzard;

        changeStateTo(0);
    }

    /// <summary>
    /// Adds scoreAdd, redraws and bumps the live label, and advances the progress level at the
    /// thresholds. Passing 0 only redraws the label, as changeStateTo(1) does.
    /// </summary>
    public void updateScoreWith(int scoreAdd)
    {
        int newScore = currentScore + scoreAdd;
        liveScoreLabel.GetComponent<TextMesh>().text = string.Empty + newScore;
        liveScoreLabel.GetComponent<scoreBump>().bumpOnce();
        
        currentScore = newScore;

        // The tutorial overlay is re-shown on every score change for as long as the level is 1.
        if(currentGameProgressLevel == 1)
        {
            tutorial1.SetActive(true);
        }


        // Strictly above 50, so exactly 50 stays on level 1. Entering level 2 hides its unlock
        // overlay and rerolls every lane, which also resets their bars.
        if (currentScore > 50 && currentGameProgressLevel == 1)
        {
            tutorial1.SetActive(false);

            currentGameProgressLevel = 2;
            level2MiddleLaneUnlocks.SetActive(false);
            startGameWithRandomLines();
            
        }
        // Not an else, so one call can pass both thresholds: from 45 at level 1, adding 60 gives
        // 105, the block above moves to level 2 and this one straight on to level 3, rerolling the
        // lanes twice.
        if (currentScore > 100 && currentGameProgressLevel == 2)
        {
            tutorial1.SetActive(false);

            currentGameProgressLevel = 3;
            level3MiddleLaneUnlocks.SetActive(false);
            startGameWithRandomLines();
           
        }

    }

    /// <summary>
    /// Public hook that ends the run by switching to the game-over state 3.
    /// </summary>
    public void weHitTheOuterWall()
    {
        changeStateTo(3);
    }

    void turnOffGameOverMenu()
    {
        gameOverScreen.SetActive(false);
        arrowsForMenus.SetActive(false);
    }

    /// <summary>
    /// Hides the play field, shows the end screen with score and high score, and resets progress so
    /// the next game starts at level 1 with both unlock overlays back on.
    /// </summary>
    void turnOnGameOverMenu()
    {
        holderForLanes.gameObject.SetActive(false);
        spawnPoolForIcons.gameObject.SetActive(false);

        gameOverScreen.SetActive(true);
        arrowsForMenus.SetActive(true);
        arrowsForMenus.transform.localPosition = arrowsMenuInEndScreenPosition;

        gameoverScoreLabel.GetComponent<TextMesh>().text = string.Empty + currentScore;
        // GetInt gives 0 when no high score was saved yet, so the first finished game with a
        // positive score stores one.
        int highScore = PlayerPrefs.GetInt("highscore");

        if (currentScore > highScore)
        {
            highScore = currentScore;
            PlayerPrefs.SetInt("highscore", currentScore);
        }

        gameoverHighScoreLabel.GetComponent<TextMesh>().text = string.Empty + highScore;

        currentGameProgressLevel = 1;
        level2MiddleLaneUnlocks.SetActive(true);
        level3MiddleLaneUnlocks.SetActive(true);

        // Each lane of the last game is set back to its stored start size and stopped, so it does
        // not keep growing behind the menu.
        foreach(GameObject o in currentLines)
        {
            o.GetComponent<SpriteExpander>().resetToStartPositionAndSize();
            o.GetComponent<SpriteExpander>().stopExpanding();
        }
    }

    /// <summary>
    /// Shows the play field, clears old blood sprites, and gives every lane of the current level a
    /// random monster from that level's army, starting the bar in the direction that matches the
    /// monster's half of the army array.
    /// </summary>
    void startGameWithRandomLines()
    {
        holderForLanes.gameObject.SetActive(true);
        spawnPoolForIcons.gameObject.SetActive(true);

        foreach (Transform bloodChild in GameObject.Find("bloodholder").transform)
        {
            Destroy(bloodChild.gameObject);
        }

        // Each branch draws an index in [0, n) for an army of n; indices below n/2 expand right,
        // the rest left. At level 2, rand 1 gives the ogre expanding right and rand 3 the wizzard
        // expanding left.
        if (currentGameProgressLevel == 1)
        {
            currentLines = linesLevel1;

            foreach (GameObject o in currentLines)
            {

                int rand = UnityEngine.Random.Range(0, 2);

                // Resetting first makes the bar start from its stored size; a lane that still
                // holds a monster leaves a fresh blood sprite when putMonsterOnLine replaces it.
                o.GetComponent<SpriteExpander>().resetToStartPositionAndSize();
                o.GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel1[rand], blood);

                if (rand < 1)
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToRight();
                }
                else
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToLeft();
                }
            }
        }
        else if (currentGameProgressLevel == 2)
        {
            currentLines = linesLevel2;

            foreach (GameObject o in currentLines)
            {

                int rand = UnityEngine.Random.Range(0, 4);

                o.GetComponent<SpriteExpander>().resetToStartPositionAndSize();
                o.GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel2[rand], blood);

                if (rand < 2)
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToRight();
                }
                else
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToLeft();
                }
            }
        }
        else if (currentGameProgressLevel == 3)
        {
            currentLines = linesLevel3;

            foreach (GameObject o in currentLines)
            {

                int rand = UnityEngine.Random.Range(0, 6);

                o.GetComponent<SpriteExpander>().resetToStartPositionAndSize();
                o.GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel3[rand], blood);

                if (rand < 3)
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToRight();
                }
                else
                {
                    o.GetComponent<SpriteExpander>().expandSpriteToLeft();
                }
            }
        }
            
    }

    /// <summary>
    /// Per-side gates for the left and right key: cleared when a press is accepted and set again at
    /// the end of the matching cooldown coroutine.
    /// </summary>
    bool leftIsAllowedToSlay = true;
    bool rightIsAllowdToSlay = true;

    /// <summary>
    /// Scale and position pairs for the cooldown fill bars at 0.33, 0.66 and full width; the x
    /// position shifts together with the scale.
    /// </summary>
    Vector3 coolDownLeftPos3drittel = new Vector3(-6.66f, -4.72f, 0);
    Vector3 coolDownLeftScale3drittel = new Vector3(1f, 1, 1);

    Vector3 coolDownLeftPos2drittel = new Vector3(-6.83f, -4.72f, 0);
    Vector3 coolDownLeftScale2drittel = new Vector3(0.66f, 1, 1);

    Vector3 coolDownLeftPos1drittel = new Vector3(-7.01f, -4.72f, 0); 
    Vector3 coolDownLeftScale1drittel = new Vector3(0.33f, 1, 1);

    Vector3 coolDownRightPos3drittel = new Vector3(6.7f,-4.72f,0);
    Vector3 coolDownRightScale3drittel = new Vector3(1, 1, 1);

    Vector3 coolDownRightPos2drittel = new Vector3(6.85f, -4.72f, 0);
    Vector3 coolDownRightScale2drittel = new Vector3(0.66f, 1, 1);

    Vector3 coolDownRightPos1drittel = new Vector3(6.99f, -4.72f, 0);
    Vector3 coolDownRightScale1drittel = new Vector3(0.33f, 1, 1);

    public GameObject coolDownFillLeft;
    public GameObject coolDownFillRight;
    
    /// <summary>
    /// Empties the left fill bar, refills it in three steps 0.1 s apart and re-enables the left key
    /// after about 0.3 s.
    /// </summary>
    IEnumerator cooldownLeft()
    {
        coolDownFillLeft.transform.localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.1f);
        coolDownFillLeft.transform.localScale = coolDownLeftScale1drittel;
        coolDownFillLeft.transform.localPosition = coolDownLeftPos1drittel;
        yield return new WaitForSeconds(0.1f);
        coolDownFillLeft.transform.localScale = coolDownLeftScale2drittel;
        coolDownFillLeft.transform.localPosition = coolDownLeftPos2drittel;
        yield return new WaitForSeconds(0.1f);
        coolDownFillLeft.transform.localScale = coolDownLeftScale3drittel;
        coolDownFillLeft.transform.localPosition = coolDownLeftPos3drittel;
        leftIsAllowedToSlay = true;
    }

    /// <summary>
    /// Same sequence as cooldownLeft, for the right bar and the right key.
    /// </summary>
    IEnumerator cooldownRight()
    {
        coolDownFillRight.transform.localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.1f);
        coolDownFillRight.transform.localScale = coolDownRightScale1drittel;
        coolDownFillRight.transform.localPosition = coolDownRightPos1drittel;
        yield return new WaitForSeconds(0.1f);
        coolDownFillRight.transform.localScale = coolDownRightScale2drittel;
        coolDownFillRight.transform.localPosition = coolDownRightPos2drittel;
        yield return new WaitForSeconds(0.1f);
        coolDownFillRight.transform.localScale = coolDownRightScale3drittel;
        coolDownFillRight.transform.localPosition = coolDownRightPos3drittel;
        rightIsAllowdToSlay = true;
    }

    bool isPlaySelectedInMainMenu = false;
    bool isHowtoSelectedInMainMenu = false;

    /// <summary>
    /// Polls keys each frame. Left and right act on the lane under the marker, always looked up in
    /// linesLevel3 whatever the level; up and down move the marker only in play state 1; space or
    /// return confirms menus.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown("left") && leftIsAllowedToSlay)
        {
            // A left press is accepted only when the lane is expanding left; on any other lane it
            // does nothing and starts no cooldown.
            bool isExpandedToLeft = linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().expandToLeft;

            if (isExpandedToLeft == true)
            {
                leftIsAllowedToSlay = false;
                StartCoroutine(cooldownLeft());
                handleNewLineSpawning();
                Debug.Log("left " + leftIsAllowedToSlay);
            }

           

        }
        if (Input.GetKeyDown("right") && rightIsAllowdToSlay)
        {

            // Right is accepted whenever the lane is not expanding left, which includes a stopped
            // lane.
            bool isExpandedToLeft = linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().expandToLeft;

            if (isExpandedToLeft == false)
            {
                rightIsAllowdToSlay = false;
                StartCoroutine(cooldownRight());
                handleNewLineSpawning();
            }
            
        }
        // In the main menu, up moves the arrows to Play and marks it selected.
        if (Input.GetKeyDown("up"))
        {
            if (currentState == 1)
            {
                movePlayerLinePos(true);
            }
            if (currentState == 0)
            {
                arrowsForMenus.transform.localPosition = arrowsPlayInMainMenu;
                isPlaySelectedInMainMenu = true;
                isHowtoSelectedInMainMenu = false;
            }
        }
        if (Input.GetKeyDown("down"))
        {
            if (currentState == 1)
            {
                movePlayerLinePos(false);
            }
        }
        // The order of these two checks matters: confirming on the game-over screen goes to state
        // 0, which selects Play, but the Play check has already run, so the game does not restart
        // in the same frame.
        if (Input.GetKeyDown("space") || Input.GetKeyDown("return"))
        {
            if (isPlaySelectedInMainMenu)
            {
                changeStateTo(1);
            }
            if (currentState == 3)
            {
                changeStateTo(0);
            }
        }
    }

    /// <summary>
    /// Runs after an accepted slay. Only if the current bar is longer than 5.7 either way, and the
    /// lane is live at this level, does it score, flip and halve the bar and swap in a monster from
    /// the army half that matches the new direction.
    /// </summary>
    void handleNewLineSpawning()
    {
        if (linesLevel3[currentPlayerLinePos].transform.localScale.x < -5.7f || 
            linesLevel3[currentPlayerLinePos].transform.localScale.x > 5.7f)
        {
            if (currentGameProgressLevel == 1)
            {
                // Indices 4-6 are lane5-lane7, the same lanes as linesLevel1.
                if (currentPlayerLinePos == 4 || currentPlayerLinePos == 5 || currentPlayerLinePos == 6)
                {
                    // Score is the bar length truncated to an integer: a scale of -6.4 casts to -6
                    // and scores 6.
                    int i = Math.Abs((int)linesLevel3[currentPlayerLinePos].transform.localScale.x);
                    updateScoreWith(i);
                    // Reverses and halves the bar: -6.4 becomes 3.2 and the lane now expands
                    // right.
                    linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().switchSideWithPercent(0.5f);

                    bool isExpandedToLeft = linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().expandToLeft;

                    if (isExpandedToLeft == false)
                    {
                        // Integer Range excludes its upper bound, so this always picks index 0,
                        // the skeleton, and the else branch always index 1, the warrior.
                        linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel1[UnityEngine.Random.Range(0, 1)], blood);
                    }
                    else
                    {
                        linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel1[UnityEngine.Random.Range(1, 2)], blood);
                    }
                }
            }
            else if (currentGameProgressLevel == 2)
            {
                // Indices 2-8 are lane3-lane9, matching linesLevel2.
                if (currentPlayerLinePos == 4 || currentPlayerLinePos == 5 || currentPlayerLinePos == 6 || currentPlayerLinePos == 2 || currentPlayerLinePos == 3 || currentPlayerLinePos == 8 || currentPlayerLinePos == 7)
                {
                    int i = Math.Abs((int)linesLevel3[currentPlayerLinePos].transform.localScale.x);
                    updateScoreWith(i);
                    linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().switchSideWithPercent(0.5f);

                    bool isExpandedToLeft = linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().expandToLeft;

                    if (isExpandedToLeft == false)
                    {
                        linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel2[UnityEngine.Random.Range(0, 2)], blood);
                    }
                    else
                    {
                        linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel2[UnityEngine.Random.Range(2, 4)], blood);
                    }
                }
            }
            else if (currentGameProgressLevel == 3)
            {


                // At level 3 all eleven lanes are live, so no index check is made.
                int i = Math.Abs((int)linesLevel3[currentPlayerLinePos].transform.localScale.x);

                updateScoreWith(i);
                linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().switchSideWithPercent(0.5f);

                bool isExpandedToLeft = linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().expandToLeft;

                if (isExpandedToLeft == false)
                {
                    linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel3[UnityEngine.Random.Range(0,3)],blood);
                }
                else
                {
                    linesLevel3[currentPlayerLinePos].GetComponent<SpriteExpander>().putMonsterOnLine(armyLevel3[UnityEngine.Random.Range(3, 6)], blood);
                }  
            }
        }
    }

    /// <summary>
    /// Up lowers the index so the marker goes to a higher y, down raises it, wrapping at both ends:
    /// up from index 0 goes to 10, at y -3.9.
    /// </summary>
    void movePlayerLinePos(bool up)
    {
        if (up == true)
        {
            currentPlayerLinePos--;
            if (currentPlayerLinePos < 0)
            {
                currentPlayerLinePos = playerLinePositions.Length - 1;
            }
        }
        else
        {
            currentPlayerLinePos++;
            if (currentPlayerLinePos > playerLinePositions.Length - 1)
            {
                currentPlayerLinePos = 0;
            }
        }


        // Only y changes; the marker keeps its own x and z.
        Vector3 playerLineMarkerCurrentPosition = playerLineMarker.transform.localPosition;
        playerLineMarker.transform.localPosition = new Vector3(
            playerLineMarkerCurrentPosition.x,
            playerLinePositions[currentPlayerLinePos],
            playerLineMarkerCurrentPosition.z);
    }

    /// <summary>
    /// 0 main menu, 1 playing, 3 game over; Update branches on it.
    /// </summary>
    int currentState;

    /// <summary>
    /// Stores the state first, then runs its setup; only 0, 1 and 3 have setup, any other value is
    /// just stored.
    /// </summary>
    public void changeStateTo(int state)
    {
        currentState = state;

        if (state == 0)
        {
            turnOffGameOverMenu();
            turnOnMainMenu();
        }
        if (state == 1)
        {
            // Zeroing before updateScoreWith(0) makes the label show 0; with the level at 1 after
            // Start or a game over, that call also shows the tutorial.
            currentScore = 0;
            updateScoreWith(0);
            turnOffMainMenu();
            startGameWithRandomLines();
        }
        if (state == 3)
        {
            tutorial1.SetActive(false);
            turnOnGameOverMenu();
        }


    }

    void turnOffMainMenu()
    {
        mainMenu.SetActive(false);
        arrowsForMenus.SetActive(false);
        isPlaySelectedInMainMenu = false;
        isHowtoSelectedInMainMenu = false;
    }

    /// <summary>
    /// Shows the main menu with Play preselected, so an immediate confirm starts a game.
    /// </summary>
    void turnOnMainMenu()
    {
        mainMenu.SetActive(true);
        arrowsForMenus.SetActive(true);
        arrowsForMenus.transform.localPosition = arrowsPlayInMainMenu;
        isPlaySelectedInMainMenu = true;

    }


    /// <summary>
    /// Blood prefab passed to every putMonsterOnLine call and spawned where a replaced monster
    /// stood.
    /// </summary>
    public GameObject blood;

    public Transform bloodHolder;
}
