using UnityEngine;

/// <summary>
/// Forces this renderer onto sorting layer id 0 when the object starts.
/// </summary>
public class fixZsort : MonoBehaviour
{
	void Start ()
    {
        renderer.sortingLayerID = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
