/*
 * Stretches one lane sprite along x each frame, left or right, at the speed of the monster it
 * carries, and keeps that monster near the tip of the bar. SceneManager drives it through reset,
 * direction, flip and putMonsterOnLine calls, and reads expandToLeft and localScale.x to judge
 * presses and scoring.
 */
using UnityEngine;

public class SpriteExpander : MonoBehaviour
{
    public bool expandToLeft = false;
    public bool expandToRight = false;

    /// <summary>
    /// Captured in Start; resetToStartPositionAndSize restores them, so it must not run before
    /// Start has.
    /// </summary>
    Vector3 startposition;
    Vector3 startscaling;
    public SceneManager.monsterOnLine monsterOnSelf;

    GameObject currentMonsterOnLine;

    float normalSpeed = 0.5f;
    float fasterSpeed = 1f;
    float fastestSpeed = 1.5f;
    /// <summary>
    /// Set from the monster's speedHolder in putMonsterOnLine; 0 until then, so a lane does not
    /// grow before its first monster.
    /// </summary>
    float currentspeed;

    void Start()
    {
        startposition = transform.localPosition;
        startscaling = transform.localScale;
    }

    void Update()
    {
        if (expandToLeft)
        {
            float currentXScale = transform.localScale.x;
            

            // Left growth makes scale.x more negative; the position is then set to scale.x/4, so a
            // scale of -2 puts the lane at x -0.5.
            currentXScale += (-currentspeed * Time.deltaTime);
            transform.localScale = new Vector3(currentXScale, transform.localScale.y, transform.localScale.z);

            transform.localPosition = new Vector3(transform.localScale.x/2-transform.localScale.x/4, transform.localPosition.y, transform.localPosition.z);
        }
        if (expandToRight)
        {
            float currentXScale = transform.localScale.x;
            
            currentXScale += (currentspeed * Time.deltaTime);
            transform.localScale = new Vector3(currentXScale, transform.localScale.y, transform.localScale.z);

            transform.localPosition = new Vector3(transform.localScale.x/2-transform.localScale.x/4, transform.localPosition.y, transform.localPosition.z);
        }

        if(currentMonsterOnLine != null)
        {
            Vector3 currentMonsterOnLineCurrentPosition = transform.localPosition;
            // The monster's x is twice the lane's x, which is half the scale: lane x -0.5 places
            // it at -1.
            currentMonsterOnLineCurrentPosition.x += currentMonsterOnLineCurrentPosition.x;
            currentMonsterOnLine.transform.localPosition = currentMonsterOnLineCurrentPosition;
        }

    }

    public void expandSpriteToLeft()
    {
        expandToRight = false;
        expandToLeft = true;
    }

    public void expandSpriteToRight()
    {
        expandToLeft = false;
        expandToRight = true;
    }

    public void stopExpanding()
    {
        expandToLeft = false;
        expandToRight = false;
    }

    public void resetToStartPositionAndSize()
    {
        transform.localPosition = startposition;
        transform.localScale = startscaling;
    }

    /// <summary>
    /// Flips the sign and scales the length by percent, then reverses the direction flag: -6 with
    /// 0.5 becomes 3, expanding right. A stopped lane is left as is.
    /// </summary>
    public void switchSideWithPercent(float percent)
    {  
        if (expandToLeft == true)
        {
            transform.localScale = new Vector3(
                transform.localScale.x * percent * -1,
                transform.localScale.y,
                transform.localScale.z);

            expandSpriteToRight();
        }
        else if (expandToRight == true)
        {
            transform.localScale = new Vector3(
                transform.localScale.x * percent * -1,
                transform.localScale.y,
                transform.localScale.z);

            expandSpriteToLeft();
        }
    }



    public void putMonsterOnLine(GameObject sprite, GameObject blood)
    {
        // A previous monster is replaced by a blood instance at its position, parented under the
        // object named "bloodholder".
        if (currentMonsterOnLine != null)
        {
            GameObject blood1 = Instantiate(blood, currentMonsterOnLine.transform.position, new Quaternion(0.0f,0.0f,0.0f,0.0f)) as GameObject;
            blood1.transform.parent = GameObject.Find("bloodholder").transform;
            Destroy(currentMonsterOnLine);
        }

            currentMonsterOnLine = Instantiate(sprite, new Vector3(0, 0, 0), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f)) as GameObject;
            currentMonsterOnLine.transform.parent = GameObject.Find("SceneManager").GetComponent<SceneManager>().spawnPoolForIcons;
            // Each monster prefab needs a speedHolder; its speed becomes this lane's growth rate.
            currentspeed = currentMonsterOnLine.GetComponent<speedHolder>().speed;
        
    }
}
