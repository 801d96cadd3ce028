/*
 * Declares a predicate delegate that tests one value and returns a bool.
 */
using UnityEngine;

public delegate bool EvaluarDesplazamiento<in T>(T obj);
