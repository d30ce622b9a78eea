/*
 * Declares a single callback through which an implementer is alerted about another GameObject.
 */
using UnityEngine;

public interface IAlerted
{
    void Alert(GameObject other);
}
