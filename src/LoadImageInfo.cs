/// <summary>
/// Callback that takes only a success flag and no result data.
/// </summary>
public delegate void LoadImageInfo(bool isOk);
