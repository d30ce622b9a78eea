/*
 * Declares a single setter through which an implementer receives an angle value.
 */
using UnityEngine;

public interface IEnemyAngle
{
    void SetAngle(float angle);
}
