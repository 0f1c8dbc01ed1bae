// A callback told whether something succeeded.
public delegate void BoolCallbackMethod(bool _result);
