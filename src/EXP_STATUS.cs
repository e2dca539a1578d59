/// <summary>
/// The states of an experiment run, driven by ExperimentManager.
/// </summary>
public enum EXP_STATUS
{
	NONE,
	PRE_TRIAL,
	TRIAL,
	TRIAL_TIMES_UP,
	GOAL_FOUND,
	REST,
	EXP_ENDED
}
