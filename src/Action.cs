/// <summary>
/// Void callback delegates with zero to four generic parameters, one delegate per arity.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, O>(T arg1, U arg2, V arg3, O arg4);
