/*
 * Per-item callback of gridView.setData: the item, its index, and whether it was created or
 * updated.
 */
using UnityEngine;

public delegate void gradViewBack(GameObject obj, int idx, ListViewBackTypeEnum type);
