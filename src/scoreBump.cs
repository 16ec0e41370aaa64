/*
 * Gives a label a short pulse: bumpOnce starts cancelWobble, which lets Update grow the scale by
 * 0.5 per second for 0.15 s, shrink it for 0.15 s, then snap it to 1.
 */
using UnityEngine;
using System.Collections;

public class scoreBump : MonoBehaviour
{
    bool bump;

    int direction = 1;

	void Start ()
    {
	
	}

    public void bumpOnce()
    {
        StartCoroutine("cancelWobble");
    }
	
	void Update ()
    {
        if (bump == true)
        {

            float changingBounds = transform.localScale.y;

            if (direction == 1)
            {
                changingBounds += 0.5f * Time.deltaTime;
            }
            else
            {
                changingBounds += -0.5f * Time.deltaTime;
            }
            transform.localScale = new Vector3(changingBounds, changingBounds, transform.localScale.z);
        }
	}

    void wobble()
    {
       

        direction *= -1;

    }

    /// <summary>
    /// The second wobble flips direction back to 1, so the next bump grows first again.
    /// </summary>
    IEnumerator cancelWobble()
    {
        bump=true;
        yield return new WaitForSeconds(0.15f);
        wobble();
        yield return new WaitForSeconds(0.15f);
        wobble();
        bump = false;
        transform.localScale = new Vector3(1, 1, 1);
    }

}
