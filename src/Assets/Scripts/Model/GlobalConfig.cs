/*
 * Shared constants: arena scales, cue margins and radii, cue and platform heights, timings and
 * on-screen messages.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class GlobalConfig
	{
		public GlobalConfig () {}

		/// <summary>
		/// ArenaBounds multiplies these by ENV_SCALE_TO_GLOBAL_RATIO (6 gives 30 world units).
		/// ExperimentManager uses them directly as the arena's x and z transform scale.
		/// </summary>
		public const float SMALL_SCALE = 6.0f;

		public const float MEDIUM_SCALE = 9.0f;

		public const float LARGE_SCALE = 12.0f;

		public const float FLOOR_MARGIN_ERROR_SMALL = 1.0f;

		public const float FLOOR_MARGIN_ERROR_MEDIUM = 3.0f;

		public const float FLOOR_MARGIN_ERROR_LARGE = 6.0f;

		public const float RADIUS_SMALL_ARENA = 26;

		public const float RADIUS_MEDIUM_ARENA = 40;

		public const float RADIUS_LARGE_ARENA = 53;

		public const float CUES_LOCATION_Y = 17;

		public const float CUE_LOCATION_ERROR_SMALL = 2;

		public const float CUE_LOCATION_ERROR_MEDIUM = 3;

		public const float CUE_LOCATION_ERROR_LARGE = 4;

		/// <summary>
		/// Goal platform heights, from HIDDEN (lowest) through VISIBLE to VISIBLE_TRIAL (highest);
		/// ExperimentManager switches between them by trial state.
		/// </summary>
		public const float PLATFORM_HIDDEN_Y = -0.51f;

		public const float PLATFORM_VISIBLE_Y = -0.49f;

		public const float PLATFORM_VISIBLE_TRIAL_Y = -0.2f;

		public const float ENV_SCALE_TO_GLOBAL_RATIO = 5;

		/// <summary>
		/// Seconds between position samples during a trial. ExperimentManager counts its timers
		/// down with Time.deltaTime, so the times below are seconds too.
		/// </summary>
		public const float USER_TRACKING_DELTA = 0.25f;

		public const float TRIAL_INSTRUCTIONS_TIME = 10.0f;

		public const float GOAL_FOUND_INSTRUCTIONS_TIME = 10.0f;

		public const float EXPERIMENT_ENDED_INFO = 15.0f;

		public const float TRIAL_TIMES_UP_INSTRUCTIONS_TIME = 10.0f;

		public const string TXT_GOAL_REACHED = "Congratulations, you reached the goal platform!";

		/// <summary>
		/// Format strings whose {0} and {1} are filled by String.Format with seconds, or with a
		/// 1-based trial number and a duration.
		/// </summary>
		public const string TXT_REST = "You can rest for {0} seconds. Look around the environment to learn this location";

		public const string TXT_PRE_TRIAL_RETENTION = "Your trial #{0} is about to start. You will have {1} seconds.";

		public const string TXT_PRE_TRIAL_VISIBLE = "Walk to the platform to complete the trial.";

		public const string TXT_PRE_TRIAL = "Your trial #{0} is about to start. You will have {1} seconds to find the goal";

		public const string TXT_EXP_ENDED = "Your experiment has finished. You can now remove the headset. Thank you!";
	}
}
