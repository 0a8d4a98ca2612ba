// Stand-in only, not a Unity type: what the host program (Unity's player) does for the game.
// The host registers scene builders, runs frames, passes on pauses and reads what was logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Exceptions and errors logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Where Debug.Log writes; null keeps the log quiet.</summary>
        public static TextWriter Log = Console.Out;

        /// <summary>Raised by Reset so that the other stand-ins forget their state.</summary>
        public static event Action Resetting;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = build;
        }

        /// <summary>Runs one frame of the given step in seconds.</summary>
        public static void RunFrame(float step)
        {
            Engine.RunFrame(step);
        }

        public static void SendApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Destroys every object and forgets every setting; data goes to the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics.Reset();
            QualitySettings.Reset();
            SystemInfo.Reset();
            Screen.Reset();
            Random.seed = 0;
            AudioListener.volume = 1f;
            if (Resetting != null) Resetting();
        }

        internal static void Post(Action answer)
        {
            Engine.Post(answer);
        }
    }
}
