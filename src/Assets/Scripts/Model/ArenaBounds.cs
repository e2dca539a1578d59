/*
 * Turns an arena type and size into world extents, then maps normalized cue coordinates onto the
 * arena walls. The constructor computes every derived value once, so the other methods only read
 * that state. GetCueLocation uses IsBorder to pick the wall a point sits on and the GetCanvas
 * scalers to stretch the free axis.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Model
{
	public class ArenaBounds
	{
		public ArenaBounds ( ArenaType arenaType, Size size )
		{
			Debug.Log("£££££££££££££££££££££££££££££££££"+XMax);
			this.ArenaType = arenaType;
			this.Size = size;

			// Small values are the defaults; MEDIUM and LARGE overwrite both, and any other Size
			// keeps the small ones.
			float scale = GlobalConfig.SMALL_SCALE;
			float floorMarginError = GlobalConfig.CUE_LOCATION_ERROR_SMALL;
			if (size == Size.MEDIUM) {
				scale = GlobalConfig.MEDIUM_SCALE;
				floorMarginError = GlobalConfig.CUE_LOCATION_ERROR_MEDIUM;
			} else if (size == Size.LARGE) {
				scale = GlobalConfig.LARGE_SCALE;
				floorMarginError = GlobalConfig.CUE_LOCATION_ERROR_LARGE;
			}

			float multiplier = GlobalConfig.ENV_SCALE_TO_GLOBAL_RATIO;
			// Rectangles get twice the x extent: a small square gives XMax = 6 * 5 = 30 and ZMax =
			// 30, while a small rectangle gives XMax = 60 and ZMax = 30.
			if (arenaType == ArenaType.RECTANGLE) {
				multiplier *= 2;
			}

			XMax = scale * multiplier;
			XMin = -1 * XMax;
			ZMax = scale * GlobalConfig.ENV_SCALE_TO_GLOBAL_RATIO;
			ZMin = -1 * ZMax;
			// Both axes are scaled by CanvasSize, which equals XMax, so for a rectangle a
			// normalized y of 0.5 reaches ZMax (0.5 * 60 = 30).
			CanvasSize = XMax;

			// Cues sit one margin inside the walls: a small square gives 30 - 2 = 28, and a large
			// square gives 60 - 4 = 56.
			CueXLocation = XMax - floorMarginError;
			CueYLocation = ZMax - floorMarginError;

			string info = "***********************\n";
			info += "CanvasSize: " + CanvasSize +"\n";
			info += "CueXLocation: " + CueXLocation + "\n";
			info += "CueYLocation: " + CueYLocation + "\n";
			Debug.Log (info);
			Debug.Log ("here");
			if (arenaType == ArenaType.CIRCLE || arenaType == ArenaType.OCTAGON) {
				// Circle and octagon cue radius by size: 26, 40 or 53.
				Radius = GlobalConfig.RADIUS_SMALL_ARENA;
				if (size == Size.MEDIUM) {
					Radius = GlobalConfig.RADIUS_MEDIUM_ARENA;
				} else if (size == Size.LARGE) {
					Radius = GlobalConfig.RADIUS_LARGE_ARENA;
				}
			}
		}

		public ArenaType ArenaType {get;set;}

		public Size Size {get;set;}

		public float XMax {get;set;}

		public float XMin {get;set;}

		public float ZMax {get;set;}

		public float ZMin {get;set;}

		public float CanvasSize {get;set;}

		private float CueXLocation { get; set; }

		private float CueYLocation { get; set; }
		//for circle and octagon
		private float Radius { get; set; }

		public PlaneLocation GetCueLocation(float x, float y)
		{

			// Any arena type not handled below returns (0, 0).
			float xLocation = 0;
			float yLocation = 0;

			// A point on a y border is pinned to the ±CueYLocation wall and keeps a scaled x. Any
			// other point goes on the ±CueXLocation wall with a scaled y. For a small square,
			// (0.3, -0.9) is on a y border and becomes (9, -28).
			if (ArenaType == ArenaType.SQUARE || ArenaType == ArenaType.RECTANGLE) {
				//Check if point is not in the middle
				if (IsBorder(y, true)) {
					yLocation = this.CueYLocation;
					if (y < 0) {
						yLocation = yLocation - (2*yLocation);
					}
					xLocation = this.GetCanvasX(x);

				} else {

					xLocation = this.CueXLocation;
					if (x < 0.0f) {
						xLocation = xLocation - (2 * xLocation);
					}

					yLocation = this.GetCanvasZ(y);
				}

			} else if (ArenaType == ArenaType.TRIANGLE) {
				//check if it's y border
				if (IsBorder (y)) {
					yLocation = this.CueYLocation;
					if (y < 0) {
						yLocation = yLocation - (2*yLocation);
					}
					xLocation = this.GetCanvasX(x);

				} else {

					yLocation = this.GetCanvasZ (y);

					// Sizes outside these cases leave xLocation at 0. For Small with y = 0.2:
					// yLocation = 6, so x = (-54 + 300) / 20 = 12.3.
					switch (this.Size) {

						case Size.SMALL:
						xLocation = (-9 * yLocation + 300) / 20;
						break;
					case Size.MEDIUM:
						xLocation = (-1 * yLocation + 44) / 2;
						break;
					case Size.LARGE:
						xLocation = (-13 * yLocation  + 856) / 29;
						break;
					}

					if (x < 0.0f) {
						xLocation = xLocation - (2 * xLocation);
					}

				}
			} else if (ArenaType == ArenaType.CIRCLE || ArenaType == ArenaType.OCTAGON) {

				// Only the direction of (x, y) matters: on a medium arena, (0, 1) gives (0, 40).
				// Unity normalizes (0, 0) to a zero vector, so that input yields (0, 0).
				Vector3 direction = new Vector3 (x, 0, y).normalized;
				Vector3 newLocation = direction * Radius;
				xLocation = newLocation.x;
				yLocation = newLocation.z;

			}
			Debug.Log("Cue: "+ xLocation + " -----  " + yLocation);
			return new PlaneLocation { X = xLocation, Z = yLocation };
		}

		/// <summary>
		/// True when |point| is within 0.055 of 0.9, that is 0.845 to 0.955. Rectangle y values use
		/// 0.5 instead, giving 0.445 to 0.555. The sign is ignored, so both opposite walls match.
		/// </summary>
		public bool IsBorder(float point, bool isY = false) {
			if (isY && ArenaType == ArenaType.RECTANGLE) {
				return (Math.Abs(Math.Abs(point) - 0.5f)) <= 0.055;
			} else {
				return (Math.Abs(Math.Abs(point) - 0.9f)) <= 0.055;
			}
		}

		public float GetCanvasZ(float coordinate)
		{
			return coordinate * this.CanvasSize;
		}

		/// <summary>
		/// Identical to GetCanvasZ; ExperimentManager also runs start and platform locations
		/// through these.
		/// </summary>
		public float GetCanvasX(float coordinate)
		{
			return coordinate * this.CanvasSize;
		}

		public static ArenaBounds GetArenaBounds (ArenaType arenaType, Size size) {
			return new ArenaBounds (arenaType, size);
		}
	}
}
