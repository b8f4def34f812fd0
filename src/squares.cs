/*
 * Fixed 8 by 8 grid of basic_square entries indexed [x][y]; cells stay null until setSquare fills
 * them, and indices outside 0 to 7 throw.
 */
using UnityEngine;


public class squares
{
    public basic_square[][] _squares = new basic_square[8][];

    public squares()
    {
        for (int i = 0; i < 8; i++)
            _squares[i] = new basic_square[8];
    }

    public void setSquare(basic_square data, int x, int y)
    {
        _squares[x][y] = data;
    }

    public basic_square Square(int x, int y)
    {
        return _squares[x][y];
    }

    public basic_square[][] Squares
    {
        get { return _squares; }
        set { _squares = value; }
    }
}
