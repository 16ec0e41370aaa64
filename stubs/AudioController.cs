// Stand-in for the audio add-on's AudioController, which no registry serves (not the add-on's code):
// no sound device is driven; Play writes which item it plays.
using System;

public static class AudioController
{
    public static void Play(string audioID)
    {
        Console.WriteLine("audio: play " + audioID);
    }
}
