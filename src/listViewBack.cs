/*
 * Same shape as gradViewBack: the item object, its index, and whether it was created or updated.
 */
using UnityEngine;

public delegate void listViewBack(GameObject obj, int idx, ListViewBackTypeEnum type);
