/// <summary>
/// A callback without arguments (Game's scene-loaded event).
/// </summary>
public delegate void VoidDelegate();
