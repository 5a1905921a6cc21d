/*
 * Shared static helpers and game-wide state: a tag check against the TAG enum, a percentage roll
 * on one shared System.Random, a null check that logs the given name, zero-padding, rounding, and
 * the static POINTS score that Person adds to.
 */
using UnityEngine;

public static class Fncs
{
    public static bool GameObjectIs(this GameObject gameObject, TAG tag)
    {
        return gameObject.tag == tag.ToString();
    }
    public static Camera currentCamera;

    public static int Day = 1;
    public static bool InRange(float number, float range)
    {
        // Next(max) returns 0 to max-1, so with range 100 and number 50 the values 0..50 pass,
        // which is 51 out of 100.
        return rand.Next(range.RoundFloat()) <= number;
    }
    public static bool NotNull(this object val, string name = "[unspecified variable]")
    {
        if (val == null) Debug.LogFormat("\"{0}\" is null :/", name);
        return val != null;
    }

    public static int Binary(bool value)
    {
        return value ? 1 : 0;
    }

    public static int POINTS = 0;
    public static string PadNumber(this int num, int digits)
    {
        // Longer numbers are not cut: 7 with two digits gives "07", and 123 stays "123".
        return num.ToString().PadLeft(digits, '0');
    }

    public static System.Random rand = new System.Random();
    public static T RandomElement<T>(this T[] array)
    {
        return array[rand.Next(array.Length)];
    }

    public static int RoundFloat(this float num)
    { 
        // Math.Round rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        return (int)System.Math.Round(num);
    }
}

// The Unity tags that GameObjectIs compares with.
public enum TAG { sneeze_ball, fan, vent }

// Person.CalculateInfected divides by Normal: a normal immune system scales a chance by 1.
public enum ImmuneSystem { Normal = 20 }
