/// <summary>
/// A parameterless callback run when an animation or popup finishes.
/// </summary>
public delegate void CallBack();
