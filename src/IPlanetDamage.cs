/*
 * Declares a single getter through which an implementer reports an integer damage amount.
 */
using UnityEngine;

public interface IPlanetDamage
{
    int GetDamage();
}
