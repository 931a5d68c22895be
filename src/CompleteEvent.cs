/*
 * Declares CompleteEvent, a delegate that takes no arguments and returns nothing.
 */
using UnityEngine;

public delegate void CompleteEvent();
