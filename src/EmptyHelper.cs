/*
 * Internal class with no members, so only its type can be used.
 */
using UnityEngine;

internal class EmptyHelper {
}
