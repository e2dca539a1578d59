/*
 * Describes an arena: its shape, its size and the goal platform's normalized plane location.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class Environment
	{
		public Environment() {}

		public string ID { get; set; }

		public string Name { get; set; }

		public ArenaType ArenaType { get; set; }

		public Size Size { get; set; }

		public PlaneLocation Platform { get; set; }
	}

}
