/// <summary>
/// Callback of the Android platform layer; it receives the string the Java side sends back.
/// </summary>
public delegate void AndroidCallBack(string str);
