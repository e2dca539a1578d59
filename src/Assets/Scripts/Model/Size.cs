/*
 * The three arena sizes, paired with a shape to pick arena bounds.
 */
namespace Assets.Scripts.Model
{
	public enum Size
	{
		SMALL,
		MEDIUM,
		LARGE
	}
}
