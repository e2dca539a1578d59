/*
 * Checks the arena, cue and JSON rules. The tests cover where ArenaBounds puts a cue for a given
 * shape and size, and which points IsBorder counts as lying in a wall band. They also cover the
 * scale a Cue gets for each type and size code, what NavWellJSONParser reads from a participant
 * file, and how it writes trial results. The results tests parse the written text back with
 * System.Text.Json and compare its fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Scripts.Model;
using Assets.Scripts.Utils;
using Xunit;

public class RuleTests
{
	[Theory]
	[InlineData(ArenaType.SQUARE, Size.MEDIUM, 0.3f, 0.9f, 13.5f, 42f)]
	[InlineData(ArenaType.SQUARE, Size.MEDIUM, 0.2f, -0.9f, 9f, -42f)]
	[InlineData(ArenaType.SQUARE, Size.MEDIUM, -0.9f, 0.3f, -42f, 13.5f)]
	[InlineData(ArenaType.RECTANGLE, Size.MEDIUM, 0.2f, -0.5f, 18f, -42f)]
	[InlineData(ArenaType.RECTANGLE, Size.MEDIUM, 0.9f, 0.1f, 87f, 9f)]
	[InlineData(ArenaType.TRIANGLE, Size.SMALL, 0.2f, -0.9f, 6f, -28f)]
	[InlineData(ArenaType.TRIANGLE, Size.SMALL, -0.5f, 0.3f, -10.95f, 9f)]
	[InlineData(ArenaType.TRIANGLE, Size.MEDIUM, 0.5f, 0.2f, 17.5f, 9f)]
	[InlineData(ArenaType.TRIANGLE, Size.LARGE, 0.5f, 0.1f, 26.83f, 6f)]
	[InlineData(ArenaType.CIRCLE, Size.LARGE, 3f, 4f, 31.8f, 42.4f)]
	[InlineData(ArenaType.OCTAGON, Size.SMALL, 1f, 0f, 26f, 0f)]
	public void GetCueLocation_puts_each_cue_on_its_wall(ArenaType type, Size size, float x, float y, float worldX, float worldZ)
	{
		PlaneLocation location = ArenaBounds.GetArenaBounds(type, size).GetCueLocation(x, y);
		// Both sides are rounded to two decimal places before comparing, so a result such as
		// 26.834 still matches 26.83.
		Assert.Equal(worldX, location.X, 2);
		Assert.Equal(worldZ, location.Z, 2);
	}

	[Theory]
	[InlineData(ArenaType.SQUARE, 0.85f, false, true)]
	[InlineData(ArenaType.SQUARE, -0.95f, false, true)]
	[InlineData(ArenaType.SQUARE, 0.84f, false, false)]
	[InlineData(ArenaType.SQUARE, 0.96f, false, false)]
	[InlineData(ArenaType.RECTANGLE, 0.5f, true, true)]
	[InlineData(ArenaType.RECTANGLE, 0.9f, true, false)]
	[InlineData(ArenaType.RECTANGLE, 0.9f, false, true)]
	public void IsBorder_takes_the_band_of_its_wall(ArenaType type, float point, bool isY, bool border)
	{
		// The square cases bound the band: 0.85 and -0.95 count and 0.84 and 0.96 do not, so the
		// sign makes no difference. For a rectangle, 0.9 counts only when it is not a y value.
		Assert.Equal(border, ArenaBounds.GetArenaBounds(type, Size.SMALL).IsBorder(point, isY));
	}

	[Theory]
	[InlineData("L", "L", 1f, 1f)]
	[InlineData("C", "S", 3.5f, 3.5f)]
	[InlineData("S", "S", 7f, 7f)]
	[InlineData("R", "M", 14f, 7f)]
	[InlineData("S", "L", 24.5f, 24.5f)]
	[InlineData("T", "L", 14f, 14f)]
	[InlineData("C", "L", 10.5f, 10.5f)]
	public void GetCueScale_by_type_and_size(string type, string size, float x, float y)
	{
		UnityEngine.Vector3 scale = new Cue { Type = type, Size = size }.GetCueScale();
		Assert.Equal((x, y, 1f), (scale.x, scale.y, scale.z));
	}

	[Fact]
	public void GetParticipant_leaves_out_attempted_experiments_and_reads_optional_fields()
	{
		// The path is relative to the working directory, so participants/P001.json must be found
		// there when the tests run.
		Participant participant = NavWellJSONParser.Instance().GetParticipant(File.ReadAllText("participants/P001.json"));
		Assert.Equal(("Ada", "Walker", "P001"), (participant.FirstName, participant.LastName, participant.ID));
		// Only e1 and e2 are expected from the file, in that order; the indexing below depends on
		// it.
		Assert.Equal(new[] { "e1", "e2" }, participant.Experiments.Select(e => e.ID));
		Experiment circle = participant.Experiments[0], square = participant.Experiments[1];
		Assert.Equal((ArenaType.CIRCLE, Size.MEDIUM, 3), (circle.Environment.ArenaType, circle.Environment.Size, circle.TotalTrials));
		Assert.Equal((ArenaType.SQUARE, Size.SMALL), (square.Environment.ArenaType, square.Environment.Size));
		Assert.Equal((0.3f, -0.2f), (circle.Environment.Platform.X, circle.Environment.Platform.Z));
		Assert.Equal(new[] { 100, 40 }, circle.Cues.Select(c => c.Intensity));
		Assert.Equal(0, square.Cues[0].Intensity);
		Assert.Equal(new[] { true, false, false }, circle.Trials.Select(t => t.isVisible));
		Assert.Equal(new[] { false, false, true }, circle.Trials.Select(t => t.isRetention));
		Assert.Equal((-0.5f, 0.5f, 20, 5), (circle.Trials[1].StartLocation.X, circle.Trials[1].StartLocation.Z, circle.Trials[1].Duration, circle.Trials[1].Rest));
	}

	static JsonElement Results(params UserTracking[] points)
	{
		TrialResults trial = new TrialResults { GoalFound = true, Duration = 12.5f, Points = points.ToList() };
		// Writes one trial for participant P001 with a coordinate bound of 45, then parses the
		// text back for the tests to read.
		return JsonDocument.Parse(NavWellJSONParser.Instance().GetResultsJSON("P001", new List<TrialResults> { trial }, 45)).RootElement;
	}

	[Fact]
	public void GetResultsJSON_writes_a_weight_only_when_repeated_and_the_path_length()
	{
		UserTracking repeated = new UserTracking(4, 6);
		repeated.Repeat();
		repeated.Repeat();
		JsonElement root = Results(new UserTracking(1, 2), repeated);
		Assert.Equal("P001", root.GetProperty("participant_id").GetString());
		Assert.Equal(45, root.GetProperty("coordinates_bound").GetInt32());
		JsonElement trial = root.GetProperty("results")[0];
		// The point (1, 2) was never repeated, so it is written as a bare pair. The point (4, 6)
		// was repeated twice and carries 2 as a third item.
		Assert.Equal("[[1,2],[4,6,2]]", JsonSerializer.Serialize(trial.GetProperty("points")));
		// A path length of 5 is the distance from (1, 2) to (4, 6): the square root of 9 + 16.
		Assert.Equal((true, 12.5f, 5f), (trial.GetProperty("goal_found").GetBoolean(), trial.GetProperty("duration").GetSingle(), trial.GetProperty("path_length").GetSingle()));
	}

	[Fact]
	public void GetResultsJSON_path_length_joins_points_at_the_origin()
	{
		JsonElement root = Results(new UserTracking(0, 0), new UserTracking(3, 4), new UserTracking(0, 0), new UserTracking(3, 4));
		// Three steps of length 5 add up to 15: out to (3, 4), back to the origin and out again.
		Assert.Equal(15f, root.GetProperty("results")[0].GetProperty("path_length").GetSingle());
	}
}
