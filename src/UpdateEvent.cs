/*
 * Declares UpdateEvent, a delegate that takes one float and returns nothing.
 */
using UnityEngine;

public delegate void UpdateEvent(float t);
