/// <summary>
/// The award types a MessageAward carries, as TitleScreen._Award and GameGUI._Award read them.
/// </summary>
public static class Award
{
	public const int Coin = 2;
	public const int Akodomite = 3;
}
