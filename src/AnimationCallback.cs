/// <summary>
/// Called when an animation run by BasicAnimation ends.
/// </summary>
public delegate void AnimationCallback ();
