/*
 * A mutable wrapper around Vector3 whose components can be set one at a time. ContagiousPerson
 * uses it with an object initializer to replace Y in a difference vector before reading the result
 * back as a plain Vector3.
 */
using UnityEngine;
public class NEWVector3
{
    public NEWVector3(float x, float y, float z) : this(new Vector3(x, y, z)) { }

    Vector3 vector3 = new Vector3();
    public NEWVector3(Vector3 v)
    {
        vector3 = v;
    }

    public float X
    {
        get
        {

            return vector3.x;
        }
        set
        {
            // Vector3 is a struct, so each setter builds a new vector from the new value and the
            // two current components.
            vector3 = new Vector3(value, Y, Z);
        }
    }

    public float Y
    {
        get
        {
            return vector3.y;
        }
        set
        {
            vector3 = new Vector3(X, value, Z);
        }
    }

    public float Z
    {
        get
        {
            return vector3.z;
        }
        set
        {
            vector3 = new Vector3(X, Y, value);
        }
    }

    /// <summary>
    /// Returns the stored vector unchanged and does not normalize it: (0,400,-10) stays
    /// (0,400,-10).
    /// </summary>
    public Vector3 NormalVector3
    {
        get
        {
            return vector3;
        }
    }

    /// <summary>
    /// Both operators return a new wrapper and leave their operands unchanged.
    /// </summary>
    public static NEWVector3 operator +(NEWVector3 v1, NEWVector3 v2)
    {
        return new NEWVector3(v1.vector3 + v2.vector3);
    }
    public static NEWVector3 operator -(NEWVector3 v1, NEWVector3 v2)
    {
        return new NEWVector3(v1.vector3 - v2.vector3);
    }
}
