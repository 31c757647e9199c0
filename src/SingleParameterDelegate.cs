/// <summary>
/// Generic callback that takes one argument of type T and returns nothing.
/// </summary>
public delegate void SingleParameterDelegate<T>(T param); 
