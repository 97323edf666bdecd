// Stand-in for the audio toolkit's AudioController (a sound device): a plain stand-in that prints one line
// for each sound or music change.
using System;

public static class AudioController
{
    public static void Play(string audioID)
    {
        Console.WriteLine("[sound] " + audioID);
    }

    public static bool IsValidAudioID(string audioID)
    {
        return !string.IsNullOrEmpty(audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Console.WriteLine("[music] " + audioID);
    }

    public static void StopMusic()
    {
        Console.WriteLine("[music] stopped");
    }
}
