// Stand-in for the Unity engine, which no registry serves (not Unity's code): input, time, random
// numbers, the log and saved preferences, as the game's scripts call them.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// True in the frame the host pressed that key.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return name == Engine.key;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step: the host runs 50 frames a second of game time.
        /// </summary>
        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return numbers.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept as key=value lines in a file beside the program, so they outlast the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        public static int GetInt(string key)
        {
            string line = Lines().FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? 0 : int.Parse(line.Substring(key.Length + 1));
        }

        public static void SetInt(string key, int value)
        {
            File.WriteAllLines(file, Lines().Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value));
        }

        static string[] Lines()
        {
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }
    }
}
