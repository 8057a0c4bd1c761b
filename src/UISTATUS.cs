/*
 * Names four UI states: shown, hidden, opened and closed.
 */
using UnityEngine;


public enum UISTATUS
{
    SHOW,
    HIDE,
    OPEN,
    CLOSE,
}
