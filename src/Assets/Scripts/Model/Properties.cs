/*
 * Plain data types for experiments. Trial holds one trial's rest, duration, start position and
 * flags, filled in when the participant JSON is parsed. TrialResults holds one trial's outcome and
 * its list of UserTracking points. Each UserTracking is a 2D position with a repeat count, which
 * the results serializer writes as an optional third value.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    //Properties for Trial Entity
    public class Trial
    {
        public Trial()
        {

        }
        public int Rest { get; set; }
        public int Duration { get; set; }
        public PlaneLocation StartLocation { get; set; }
        /// <summary>
        /// Stays false unless set; the parser sets isVisible only when the JSON has a "visible"
        /// field.
        /// </summary>
        public Boolean isRetention { get; set; }
        public Boolean isVisible { get; set; }
    }

    //Properties for TrialResults Entity
    public class TrialResults
    {
        public TrialResults()
        {
        }
        public int PathLength { get; set; }
        public bool GoalFound { get; set; }
        public float Duration { get; set; }
        public List<UserTracking> Points { get; set; }

        public override string ToString()
        {
            // Points must be set first, since Count is read from it without a null check.
            return "Goal: " + GoalFound + ". Duration: " + Duration + ". Points: " + Points.Count;
        }
    }

    //Properties for UserTracking
    public class UserTracking
    {
        /// <summary>
        /// The match window is inclusive and checked on each axis on its own, so the allowed area
        /// is a square, not a circle.
        /// </summary>
        private const float locationMargin = 0.01f;

        public UserTracking(float X, float Y)
        {
            this.X = X;
            this.Y = Y;
            this.Weight = 0;
        }

        public float X
        {
            get;
            set;
        }


        public float Y
        {
            get;
            set;

        }

        /// <summary>
        /// Starts at 0 and goes up by one on each Repeat call; the serializer leaves it out while
        /// it is 0.
        /// </summary>
        public int Weight
        {
            get;
            set;
        }

        public void Repeat()
        {
            Weight++;
        }

        public Boolean isSimilar(float x, float y)
        {
            // For example, a point at (1.000, 2.000) matches (1.005, 1.995), but not (1.02, 2.0).
            return Math.Abs(this.X - x) <= locationMargin && Math.Abs(this.Y - y) <= locationMargin;
        }
    }


}
