/*
 * Holds one cue's settings and derives its transform scale from the one-letter Type and Size
 * codes.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Model
{
	public class Cue
	{
		public Cue () {}

		public string Size { get; set; }

		public string Type { get; set; }

		public int Intensity { get; set; }

		public string Colour { get; set; }

		public float X { get; set; }

		public float Y { get; set; }

		/// <summary>
		/// Type "L" keeps unit scale. Other types start at (3.5, 3.5, 1), and S or R widen that.
		/// Size M doubles x and y, while L multiplies them by 3.5 for S or R, 4 for T and 3
		/// otherwise. A large R gives (24.5, 12.25, 1). z never changes.
		/// </summary>
		public Vector3 GetCueScale() {

			if (Type == "L") {
				return Vector3.one;
			}

			//Initial is the small circle that's standard
			Vector3 cueSquareScale = new Vector3(3.5f, 3.5f, 1.0f);

			if (Type == "S")
			{
				cueSquareScale.x = cueSquareScale.y = 7.0f;
			}
			else if ( Type == "R" )
			{
				cueSquareScale.x = 7.0f;
				cueSquareScale.y = 3.5f;
			}

			if( Size == "M" )
			{
				cueSquareScale.x = cueSquareScale.x * 2;
				cueSquareScale.y = cueSquareScale.y * 2;
			}
			else if( Size == "L" )
			{
				if( Type == "S" || Type == "R" )
				{
					cueSquareScale.x = cueSquareScale.x * 3.5f;
					cueSquareScale.y = cueSquareScale.y * 3.5f;
				}
				else if( Type == "T" )
				{
					cueSquareScale.x = cueSquareScale.x * 4;
					cueSquareScale.y = cueSquareScale.y * 4;
				}
				else
				{
					cueSquareScale.x = cueSquareScale.x * 3;
					cueSquareScale.y = cueSquareScale.y * 3;
				}
			}

			return cueSquareScale;
		}
	}
}
