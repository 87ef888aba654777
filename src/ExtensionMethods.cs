using System.Linq;
using LitJson;
using UnityEngine;

public static class ExtensionMethods
{
    public static bool In(this string value, string[] values)
    {
        return System.Array.IndexOf(values, value) >= 0;
    }

    /// <summary>
    /// Ints, longs and doubles all read as numbers; anything else is parsed from its text.
    /// </summary>
    public static float ToFloat(this JsonData data)
    {
        if (data.IsInt)
        {
            return (int)data;
        }
        if (data.IsLong)
        {
            return (long)data;
        }
        if (data.IsDouble)
        {
            return (float)(double)data;
        }
        return float.Parse(data.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int ToInt(this JsonData data)
    {
        return (int)data.ToFloat();
    }

    public static bool ToBool(this JsonData data)
    {
        return data.IsBoolean ? (bool)data : bool.Parse(data.ToString());
    }

    public static string[] ToArrayString(this JsonData data)
    {
        string[] result = new string[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            result[i] = data[i].ToString();
        }
        return result;
    }

    /// <summary>
    /// Keys keep the order in which the object was read or filled.
    /// </summary>
    public static string GetKeyByIndex(this JsonData data, int index)
    {
        return data.Keys.ElementAt(index);
    }

    /// <summary>
    /// A deep copy; the value is wrapped in an array so that a plain number or text copies too.
    /// </summary>
    public static JsonData CloneData(this JsonData data)
    {
        return JsonMapper.ToObject("[" + data.ToJson() + "]")[0];
    }

    public static void DestroyChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Resets the chosen parts of the local transform to the parent's: no offset, no turn, scale 1.
    /// </summary>
    public static void ZeroToParent(this Transform transform, bool position, bool rotation, bool scale)
    {
        if (position)
        {
            transform.localPosition = Vector3.zero;
        }
        if (rotation)
        {
            transform.rotation = Quaternion.identity;
        }
        if (scale)
        {
            transform.localScale = Vector3.one;
        }
    }
}
