/// <summary>
/// Timer callback; returning true lets the timer repeat.
/// </summary>
public delegate bool timeEventBack(string name);
