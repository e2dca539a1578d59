/*
 * Holds a participant's identity and the experiments listed for them; the constructor starts an
 * empty list so callers can add to it at once.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
	public class Participant
	{
		public Participant () {

			Experiments = new List<Experiment>();
		}

		public String FirstName { get; set; }

		public String LastName { get; set; }

		public String ID { get; set; }

		public List<Experiment> Experiments { get; set; }
	}
}
