/*
 * Callback that receives a single GameObject and returns nothing.
 */
using UnityEngine;

public delegate void OnEmptyBack(GameObject obj);
