/*
 * Internal interface exposing a read-only isSingletonObject flag for implementers to report.
 */
using UnityEngine;

internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
