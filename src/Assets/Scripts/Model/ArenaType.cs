/*
 * The five arena shapes that experiment environments and arena bounds use.
 */
namespace Assets.Scripts.Model
{
	public enum ArenaType
	{
		CIRCLE,
		TRIANGLE,
		SQUARE,
		RECTANGLE,
		OCTAGON
	}
}
