/// <summary>
/// Integer indices paired with one-bit masks built as 1 shifted left by the index, plus three
/// shared string names.
/// </summary>
public static class Const
{
	public const int Rider = 8;
	public const int Bike = 9;
	public const int Land = 10;

	public const string Effects = "Effects";
	public const string Music = "Music";
	public const string Control = "Control";
	
	public const int Gui = 30;
	public const int GuiMask = 1 << Gui;
	
	public const int LandMask = 1 << Land;
}
