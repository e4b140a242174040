/// <summary>
/// Answer of a nodeNetProxy request: the body text or bytes, or a Texture2D for a picture.
/// </summary>
public delegate int onUrlBackHandler(string id, string url, bool isOk, object data);
