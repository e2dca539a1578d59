/*
 * Groups an experiment's environment, cues and trials; ExperimentManager runs Trials in list order
 * and ends the run after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
	public class Experiment
	{
		public Experiment () {}
		
		public string ID { get; set; }

		public string Name {get; set;}

		public Environment Environment { get; set; }

		public int TotalTrials { get; set; }

		public List<Cue> Cues { get; set; }

		public List<Trial> Trials { get; set; }

		public bool third_dimension { get; set; }
	}
}
