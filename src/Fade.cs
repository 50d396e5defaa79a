/// <summary>
/// Fade direction; the buttons pass Fade.Out to Global.SoundLib.FadeAudio.
/// </summary>
public enum Fade { In, Out }
