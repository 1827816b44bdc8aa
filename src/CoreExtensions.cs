using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex
{
    /// <summary>
    /// The framework's core helpers. The extension methods themselves sit in the global
    /// CoreExtensions, so every file reaches them whatever its using lines.
    /// </summary>
    public static class CoreExtension
    {
    }
}

/// <summary>
/// Extension methods of the framework that the game calls from every namespace.
/// </summary>
public static class CoreExtensions
{
    /// <summary>
    /// Runs the action after the delay, and never before the next frame. Unscaled time is used
    /// when ignoreTimeScale is set.
    /// </summary>
    public static Coroutine ExecuteDelay(this MonoBehaviour behaviour, Action action, float delay, bool ignoreTimeScale = false)
    {
        return behaviour.StartCoroutine(_executeDelay(action, delay, ignoreTimeScale));
    }

    private static IEnumerator _executeDelay(Action action, float delay, bool ignoreTimeScale)
    {
        var time = 0f;
        do
        {
            yield return null;
            time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        } while (time < delay);
        action();
    }

    public static Coroutine ExecuteNextFrame(this MonoBehaviour behaviour, Action action)
    {
        return behaviour.ExecuteDelay(action, 0);
    }

    /// <summary>
    /// Returns the value under key, first adding the given one when the key is missing.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value = default(TValue))
    {
        TValue found;
        if (dictionary.TryGetValue(key, out found))
        {
            return found;
        }
        dictionary.Add(key, value);
        return value;
    }

    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// Converts a value to T: strings parse to numbers, booleans and enums, anything turns into a
    /// string. Example: "12".CastType&lt;int&gt;() gives 12.
    /// </summary>
    public static T CastType<T>(this object value)
    {
        if (value is T)
        {
            return (T)value;
        }
        if (value == null)
        {
            return default(T);
        }
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (type == typeof(string))
        {
            return (T)(object)Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (type.IsEnum)
        {
            return (T)Enum.Parse(type, value.ToString());
        }
        return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static List<T> Find<T>(this T[] array, Predicate<T> match)
    {
        return new List<T>(Array.FindAll(array, match));
    }

    public static T First<T>(this List<T> list)
    {
        return list[0];
    }

    public static T Last<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }

    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void RandSort<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Dorrimex.Util.RandUtil.RandInt(0, i + 1);
            var tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static Color SetA(this Color color, float a)
    {
        color.a = a;
        return color;
    }

    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        var angles = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(angles.x, angles.y, z);
    }

    public static void SetLocalScale(this Transform transform, float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public static void SetPositionZ(this Transform transform, float z)
    {
        var position = transform.position;
        transform.position = new Vector3(position.x, position.y, z);
    }

    /// <summary>
    /// Puts the transform at the world origin with no rotation and a scale of one.
    /// </summary>
    public static void Reset(this Transform transform)
    {
        transform.position = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the transform on its parent's origin with no rotation and a scale of one.
    /// </summary>
    public static void ResetLocal(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys every child of the transform.
    /// </summary>
    public static void ClearChild(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void SetWidth(this RectTransform transform, float width)
    {
        transform.sizeDelta = new Vector2(width, transform.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform transform, float height)
    {
        transform.sizeDelta = new Vector2(transform.sizeDelta.x, height);
    }
}
