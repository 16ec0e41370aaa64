/// <summary>
/// Disabled comes first, so it is the value 0 and the default for an unset field.
/// </summary>
public enum AudioPickSubItemMode
{
    Disabled,

    // The API does nothing to restrict randomness.
    Random,

    // The API will never select the same sub item twice (if possible).
    RandomNotSameTwice,

    // The sub items gets selected sequentially. The order is defined by the user.
    Sequence,

    // The same as sequence except it begins at a random sub item.
    SequenceWithRandomStart,

    // All simultaneously.
    AllSimultaneously,

    // Two simultaneously. Useful for cross fading.
    TwoSimultaneously,

    // Loops the sequence with only the first selected.
    StartLoopSequenceWithFirst,
}
