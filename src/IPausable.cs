/*
 * Contract for objects that can be paused and later resumed through two calls.
 */
using UnityEngine;

public interface IPausable {
    void Pause();
    void UnPause();
}
