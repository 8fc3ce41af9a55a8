/*
 * Tests the map generator by calling its entry point inside a new temporary folder, then checking
 * the three map files written there, or that no files are written for bad arguments.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class MainClassTests
{
	// Runs the program once per argument list in a fresh folder, as a user does from a shell
	static string Run (params string[][] runs)
	{
		string folder = Directory.CreateTempSubdirectory ().FullName;
		string before = Directory.GetCurrentDirectory ();
		// The program writes into the current directory, so that directory is switched for the
		// runs and restored in finally, even if a run throws.
		Directory.SetCurrentDirectory (folder);
		try {
			foreach (string[] args in runs)
				typeof (MapData).Assembly.EntryPoint.Invoke (null, new object[] { args });
		} finally {
			Directory.SetCurrentDirectory (before);
		}
		return folder;
	}

	[Fact]
	public void WritesThreeLayerMapsOverAnEarlierRun ()
	{
		// The smaller second run must replace the 40 by 30 output, so 12 lines of 7 characters
		// show nothing stale remains.
		string folder = Run (new[] { "40", "30" }, new[] { "12", "7" });
		string[][] maps = new[] { "lowerLevelMap.xy", "levelMap.xy", "upperLevelMap.xy" }
			.Select (name => File.ReadAllText (Path.Combine (folder, name)).Split (Environment.NewLine)).ToArray ();
		foreach (string[] map in maps) {
			Assert.Equal (12, map.Length);
			Assert.All (map, line => Assert.Equal (7, line.Length));
		}
		for (int x = 0; x < 12; x++) {
			for (int z = 0; z < 7; z++) {
				char lower = maps [0] [x] [z], level = maps [1] [x] [z], upper = maps [2] [x] [z];
				Assert.Contains (lower, "\"deÈ");
				// Each cell has È in level exactly where lower has È, and upper may hold ! only
				// above such a cell.
				Assert.Equal (lower == 'È' ? 'È' : ' ', level);
				Assert.Contains (upper, level == 'È' ? "! " : " ");
			}
		}
	}

	[Fact]
	public void WritesNothingWithoutTwoNumericSizes ()
	{
		Assert.Empty (Directory.GetFiles (Run (new[] { "12" })));
		Assert.Empty (Directory.GetFiles (Run (new[] { "x", "7" })));
	}
}
