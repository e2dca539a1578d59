/*
 * A point on the floor plane, stored as X and Z.
 */
namespace Assets.Scripts.Model
{
	public class PlaneLocation
	{

		public PlaneLocation () {}

		public float X { get; set; }

		public float Z { get; set; }
	}
}
