/// <summary>
/// Names the prefab (last segment of its path) and the height of a grid item.
/// </summary>
public delegate void GetGradViewInfo(int idx, ref string name, ref float height);
