/// <summary>X or Y moves one axis and keeps the other; XY moves both.</summary>
public enum AxisEnum { X, Y, XY }
