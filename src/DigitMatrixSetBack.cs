/// <summary>
/// Called per filled cell of a DigitMatrix; returning true pauses FloodFill8.
/// </summary>
public delegate bool DigitMatrixSetBack(int x, int y, int c);
