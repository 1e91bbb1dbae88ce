/*
 * Declares a component that has no fields or methods.
 */
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;

public class MapGateEntryTrigger : MonoBehaviour {
}
