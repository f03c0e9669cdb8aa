// Stand-in for the Unity engine: the console, saved preferences, rendering components and the
// script attributes, written from what the game scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The console: each message on its own line.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Saved values, kept for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static void DeleteKey(string key) { _values.Remove(key); }

        public static void DeleteAll()
        {
            _values.Clear();
        }
    }

    /// <summary>
    /// An image asset (art is absent: sprites are blank placeholders).
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Draws a sprite (nothing is drawn here).
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A view of the scene (nothing is rendered here).
    /// </summary>
    public class Camera : Component
    {
    }

    /// <summary>
    /// Animation parameters; the values set are kept.
    /// </summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
    }

    /// <summary>
    /// Base of the inspector attributes.
    /// </summary>
    public class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SpaceAttribute : PropertyAttribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
        public RequireComponent(Type type, Type type2) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
