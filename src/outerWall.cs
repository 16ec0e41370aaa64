using UnityEngine;

/// <summary>
/// Sits on the outer walls: a monster that reaches one ends the run.
/// </summary>
public class outerWall : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject.Find("SceneManager").GetComponent<SceneManager>().weHitTheOuterWall();
    }
}
