using UnityEngine;

// why can't we specify the type to be an enum here?
public interface IColorFire
{
    /// <summary>
    /// Colour is passed as an int, not an enum type.
    /// </summary>
    int GetColor();
    void SetColor(int color);
}
