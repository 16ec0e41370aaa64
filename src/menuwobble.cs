using UnityEngine;

/// <summary>
/// Breathes the object's x and y scale. The direction flips every 0.4 s at 0.05 per second, about
/// 0.02 per half-cycle.
/// </summary>
public class menuwobble : MonoBehaviour
{
    public bool isActiveThereforWobble;

    public GameObject leftArrow;
    public GameObject rightArrow;

    bool woobleBool;

    int direction = 1;
	// Use this for initialization
	void Start ()
    {
        startWobble();
	}

    public void startWobble()
    {
        // The flag set here gates the scaling in Update; stopWobble clears it and stops the
        // direction flips.
        InvokeRepeating("wobble", 0.0f, 0.4f);
        isActiveThereforWobble = true;
    }

    public void stopWobble()
    {
        CancelInvoke();
        isActiveThereforWobble = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isActiveThereforWobble)
        {
            
            float changingBounds = transform.localScale.y;

            if (direction == 1)
            {
                changingBounds += 0.05f * Time.deltaTime;
            }
            else
            {
                changingBounds += -0.05f * Time.deltaTime;
            }
            transform.localScale = new Vector3(changingBounds, changingBounds, transform.localScale.z);
        }
	}

    void wobble()
    {
        direction *= -1;

    }
}
