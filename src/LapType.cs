/// <summary>
/// Three lap kinds, valued 0, 1 and 2 in the declared order.
/// </summary>
public enum LapType { lapEnd, lapEndStart, lapMiddle};
