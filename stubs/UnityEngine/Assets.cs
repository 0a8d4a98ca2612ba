// Stand-ins for Unity's ScriptableObject, Texture, Texture2D and AudioClip. Art is a blank placeholder
// that only keeps its name.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(instance);
            return instance;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        /// <summary>
        /// Only width and height are kept; no pixel data exists, unlike a Unity Texture2D.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
    }
}
