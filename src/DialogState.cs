/*
 * Lists four dialog states; Closed is first, so it is the default value.
 */
using UnityEngine;

public enum DialogState
{
    Closed,
    Open,
    Cancel,
    Ok
}
