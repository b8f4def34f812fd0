/*
 * Plain data record holding a float x and y position and an integer type code, with no behaviour
 * of its own.
 */
using UnityEngine;

public class basic_square 
{
    private float _x;

    public float x
    {
        get { return _x; }
        set { _x = value; }
    }

    private float _y;

    public float y
    {
        get { return _y; }
        set { _y = value; }
    }

    private int _type;

    public int type
    {
        get { return _type; }
        set { _type = value; }
    }


    public basic_square()
    { }


}
