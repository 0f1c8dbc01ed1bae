// A callback with no result.
public delegate void CallBackMethod();
