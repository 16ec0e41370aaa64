/*
 * Per-prefab speed that SpriteExpander reads as its lane's growth per second.
 */
using UnityEngine;

public class speedHolder : MonoBehaviour
{
    public float speed;
}
