/// <summary>
/// Two pickup kinds: Health, which is 0 and the default, and FuelCell, which is 1.
/// </summary>
public enum PickupType { Health, FuelCell}
