/*
 * Converts between server JSON and model objects through one lazily created shared instance.
 * GetParticipant turns a participant document into a Participant holding only the experiments not
 * yet attempted, each with its environment, cues and trials. GetResultsJSON goes the other way: it
 * writes trial results with their points and a path length computed from those points. Arena and
 * size codes are mapped through fixed dictionaries filled once in the private constructor, so an
 * unknown code throws KeyNotFoundException.
 */
using Assets.Scripts.Model;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Utils
{
    public class NavWellJSONParser
    {
        private static NavWellJSONParser _Instance { get; set; }
        /// <summary>
        /// Keys are exact and lowercase, so "Circle" does not match.
        /// </summary>
        private Dictionary<string, ArenaType> arenasParser;
        private Dictionary<string, Assets.Scripts.Model.Size> sizeParser;

        private NavWellJSONParser()
        {
            arenasParser = new Dictionary<string, ArenaType>();
            arenasParser.Add("circle", ArenaType.CIRCLE);
            arenasParser.Add("triangle", ArenaType.TRIANGLE);
            arenasParser.Add("square", ArenaType.SQUARE);
            arenasParser.Add("rectangle", ArenaType.RECTANGLE);
            arenasParser.Add("octagon", ArenaType.OCTAGON);

            sizeParser = new Dictionary<string, Assets.Scripts.Model.Size>();
            // Size codes are single uppercase letters and are matched exactly.
            sizeParser.Add("S", Assets.Scripts.Model.Size.SMALL);
            sizeParser.Add("M", Assets.Scripts.Model.Size.MEDIUM);
            sizeParser.Add("L", Assets.Scripts.Model.Size.LARGE);
        }

        public static NavWellJSONParser Instance()
        {
            if (_Instance == null)
            {
                _Instance = new NavWellJSONParser();
            }
            return _Instance;
        }



        public Participant GetParticipant(string participant)
        {
            JSONObject j = new JSONObject(participant);
            Participant p = new Participant();
            p.FirstName = j["first_name"].str;
            p.LastName = j["last_name"].str;
            p.ID = j["id"].str;

            List<JSONObject> expList = j["experiments"].list;
            Debug.Log("ExperimentList: " + expList.Count);

            foreach (var expJSONValue in expList)
            {
                // The value is read through its text form and bool.Parse, so any text other than
                // true or false (in any case) throws FormatException. Experiments already
                // attempted are skipped completely.
                bool attempted = bool.Parse(expJSONValue["attempted"].ToString());
                if (!attempted)
                {
                    Experiment exp = new Experiment();
                    exp.Name = expJSONValue["name"].str;
                    exp.ID = expJSONValue["_id"].str;
                    // int.Parse on the text form means a fractional value such as 10.0 would throw
                    // here instead of being truncated.
                    exp.TotalTrials = int.Parse(expJSONValue["total_trials"].ToString());
                    // The experiment is added to the list before its other fields are set; this
                    // works because the list holds the same object.
                    p.Experiments.Add(exp);

                    JSONObject envJSONValue = expJSONValue["environment"];
                    // The platform's two-number pair becomes ground-plane X and Z.
                    exp.Environment = new Assets.Scripts.Model.Environment() { ArenaType = getArenaType(envJSONValue["arena_type"].str), Name = envJSONValue["name"].str, Size = getSize(envJSONValue["size"].str), Platform = new PlaneLocation() { X = envJSONValue["platform"].list[0].n, Z = envJSONValue["platform"].list[1].n } };

                    List<JSONObject> cueJSONValues = envJSONValue["cues"].list;

                    List<Cue> cues = new List<Cue>();

                    foreach (JSONObject cueJSONValue in cueJSONValues)
                    {
                        Cue cue = new Cue();
                        cue.Size = cueJSONValue["size"].str;
                        cue.Type = cueJSONValue["type"].str;
                        // Unlike the platform and start positions, cue points go into X and Y.
                        cue.X = cueJSONValue["point"].list[0].n;
                        cue.Y = cueJSONValue["point"].list[1].n;

                        // Intensity is optional; when it is absent, the Cue keeps its default
                        // value.
                        if (cueJSONValue.HasField("intensity"))
                        {
                            // The cast truncates toward zero, so 2.7 becomes 2; the same holds for
                            // rest and duration below.
                            cue.Intensity = (int)cueJSONValue["intensity"].n;
                        }
                        cues.Add(cue);
                    }

                    exp.Cues = cues;

                    List<JSONObject> trialJSONValues = expJSONValue["trials"].list;
                    List<Trial> trials = new List<Trial>();
                    foreach (JSONObject trialJSONValue in trialJSONValues)
                    {
                        Trial trial = new Trial();
                        trial.Rest = (int)trialJSONValue["rest"].n;
                        trial.Duration = (int)trialJSONValue["duration"].n;
                        // start_position is mapped to X and Z in the same way as the platform.
                        trial.StartLocation = new PlaneLocation() { X = trialJSONValue["start_position"].list[0].n, Z = trialJSONValue["start_position"].list[1].n };
                        trial.isRetention = trialJSONValue["retention"].b;

                        if (trialJSONValue.HasField("visible"))
                        {
                            trial.isVisible = trialJSONValue["visible"].b;
                        }
                        trials.Add(trial);
                    }

                    exp.Trials = trials;
                }
            }
            return p;
        }


        public string GetResultsJSON(string participantID, List<TrialResults> results, int coordinatesBounds)
        {
            JSONObject j = new JSONObject();

            j.AddField("participant_id", participantID);

            // third_dimension is always false, matching the flat X/Y points written below;
            // coordinates_bound passes through whatever the caller supplies.
            j.AddField("third_dimension", false);
            j.AddField("coordinates_bound", coordinatesBounds);

            var resultsJSON = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var result in results)
            {
                var resultJSON = new JSONObject();

                resultJSON.AddField("goal_found", result.GoalFound);
                resultJSON.AddField("duration", result.Duration);

                float totalLength = 0;

                // Null means no earlier point yet, so the first point adds no length.
                Vector3? oldPoint = null;

                var pointsJSON = new JSONObject(JSONObject.Type.ARRAY);

                foreach (var point in result.Points)
                {
                    var pointJSON = new JSONObject(JSONObject.Type.ARRAY);
                    pointJSON.Add(point.X);
                    pointJSON.Add(point.Y);

                    // Each point array has two or three numbers, for example [0.5,1.2] or
                    // [0.5,1.2,3] for a repeated point.
                    if (point.Weight != 0)
                    {
                        pointJSON.Add(point.Weight);
                    }

                    pointsJSON.Add(pointJSON);

                    // The point's Y goes into the vector's z with y set to 0, so the distance is
                    // flat Euclidean: (0,0) then (3,4) adds 5.
                    var newPoint = new Vector3(point.X, 0, point.Y);
                    // Every point but the first is joined to the one before it, the origin included.
                    if (oldPoint != null)
                    {
                        totalLength += Vector3.Distance(oldPoint.Value, newPoint);
                    }
                    oldPoint = newPoint;
                }

                // The path length is rebuilt from the points here; TrialResults.PathLength is not
                // read.
                resultJSON.AddField("path_length", totalLength);
                resultJSON.AddField("points", pointsJSON);
                resultsJSON.Add(resultJSON);
            }

            j.AddField("results", resultsJSON);

            Debug.Log(j.ToString(false));

            return j.ToString(true);
        }

        private Assets.Scripts.Model.Size getSize(string value)
        {
            // Throws KeyNotFoundException for any code other than S, M or L.
            return sizeParser[value];
        }

        private ArenaType getArenaType(string value)
        {
            return arenasParser[value];
        }
    }
}
