// A popup button callback; a result of -1 keeps the popup open.
public delegate int IntResultCallBackMethod();
