/*
 * Reads a width and depth from the first two command-line arguments and samples fractal noise over
 * that grid so that it tiles seamlessly on both axes. Main first fills a MapData grid while
 * tracking the lowest and highest heights. A second pass sorts each stored height into fixed bands
 * and writes one character per cell to each of three layer files. Each x becomes a text row and
 * each z a column.
 */
using System;
using System.IO;
using System.Text;
using TinkerWorX.AccidentalNoiseLibrary;

/// <summary>
/// Holds a width-by-height grid indexed [x, z]. Min starts at Double.MaxValue and Max at
/// Double.MinValue, so the first stored height replaces both.
/// </summary>
public class MapData
{
	public double[,] Data;
	public double Min { get; set; }
	public double Max { get; set; }

	public MapData (int width, int height)
	{
		Data = new double[width, height];
		Min = Double.MaxValue;
		Max = Double.MinValue;
	}
}

namespace MapGenerator
{
	class MainClass
	{
		public static void Main (string[] args)
		{

			// With fewer than two arguments the program exits silently and writes no files.
			if (args.Length < 2) {
				return;
			}

			int MapSizeX;
			int MapSizeZ;

			// A non-numeric or out-of-range argument prints the exception and exits.
			try {
				MapSizeX = int.Parse (args [0]);
				MapSizeZ = int.Parse (args [1]);
			} catch (Exception e) when (e is FormatException || e is OverflowException) {
				Console.WriteLine (e);
				return;
			}

			//Create our Fractal object
			ImplicitFractal heightMap = new ImplicitFractal (FractalType.Multi,
				                           BasisType.Simplex,
				                           InterpolationType.Quintic);
			//Create our MapData object, this will hold all the generated map information
			MapData terrainData = new MapData (MapSizeX, MapSizeZ);
			//Cycle through all our points

			for (int x = 0; x < MapSizeX; x++) {
				for (int z = 0; z < MapSizeZ; z++) {
					double x1 = 0;
					double x2 = 2;
					double z1 = 0;
					double z2 = 2;
					// dx and dz are 2, so each circle has radius 2/(2π) ≈ 0.318 and circumference
					// 2.
					double dx = x2 - x1;
					double dz = z2 - z1;

					// s and t run from 0 up to but not including 1, so the last cell sits just
					// before the first on the circle. For example, x = 0 gives nx ≈ 0.318 and nz =
					// 0.
					double s = (double)x / MapSizeX;
					double t = (double)z / MapSizeZ;

					//Map the point onto two circles so the noise wraps seamlessly
					double nx = x1 + Math.Cos (s * 2 * Math.PI) * dx / (2 * Math.PI);
					double ny = z1 + Math.Cos (t * 2 * Math.PI) * dz / (2 * Math.PI);
					double nz = x1 + Math.Sin (s * 2 * Math.PI) * dx / (2 * Math.PI);
					double nw = z1 + Math.Sin (t * 2 * Math.PI) * dz / (2 * Math.PI);

					//Calculate the heightValue according to the coordinates and the Fractal type
					double heightValue = -heightMap.Get (nx, ny, nz, nw);

                    //Keep track of the max and min values found
					if (heightValue > terrainData.Max)
						terrainData.Max = heightValue;
					if (heightValue < terrainData.Min)
						terrainData.Min = heightValue;

                    terrainData.Data[x, z] = heightValue;
				}

			}

			FileInfo lowerFile = new FileInfo ("lowerLevelMap.xy");
			FileInfo levelFile = new FileInfo ("levelMap.xy");
			FileInfo upperFile = new FileInfo ("upperLevelMap.xy");

			// Creates any missing file and disposes the stream at once so that no handle stays
			// open.
			if (!lowerFile.Exists)
				lowerFile.Create ().Dispose ();
			if (!levelFile.Exists)
				levelFile.Create ().Dispose ();
			if (!upperFile.Exists)
				upperFile.Create ().Dispose ();

			// Passing false overwrites earlier contents. Encoding.Default is the runtime's
			// default, so the bytes written for 'È' depend on the platform.
			StreamWriter lowerWriter = new StreamWriter (lowerFile.FullName, false, Encoding.Default);
			StreamWriter levelWriter = new StreamWriter (levelFile.FullName, false, Encoding.Default);
			StreamWriter upperWriter = new StreamWriter (upperFile.FullName, false, Encoding.Default);

			for (int x = 0; x < MapSizeX; x++) {
				for (int z = 0; z < MapSizeZ; z++) {
					double heightValue = terrainData.Data [x, z];

					// Bands are checked in rising order. For example, 0.70 falls in (0.67, 0.72]
					// and writes 'È' to lower and level and a blank to upper. Only (0.72, 0.75]
					// writes '!'.
					if (heightValue <= 0.61) {
						lowerWriter.Write ('"');
						levelWriter.Write (' ');
						upperWriter.Write (' ');
					} else if (heightValue <= 0.62) {
						lowerWriter.Write ('d');
						levelWriter.Write (' ');
						upperWriter.Write (' ');
					} else if (heightValue <= 0.67) {
						lowerWriter.Write ('e');
						levelWriter.Write (' ');
						upperWriter.Write (' ');
					} else if (heightValue <= 0.72) {
						lowerWriter.Write ('È');
						levelWriter.Write ('È');
						upperWriter.Write (' ');
					} else if (heightValue <= 0.75) {
						lowerWriter.Write ('È');
						levelWriter.Write ('È');
						upperWriter.Write ('!');
					} else {
						lowerWriter.Write ('È');
						levelWriter.Write ('È');
						upperWriter.Write (' ');
					}
				}

				// The last row gets no newline, so each file ends right after its final cell.
				if (x != MapSizeX - 1) {
					lowerWriter.Write (Environment.NewLine);
					levelWriter.Write (Environment.NewLine);
					upperWriter.Write (Environment.NewLine);
				}
			}

			// Closing flushes the buffered text to disk.
			lowerWriter.Close ();
			levelWriter.Close ();
			upperWriter.Close ();
		}
	}
}
