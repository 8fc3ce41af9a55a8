// Stand-in for TinkerWorX.AccidentalNoiseLibrary, which no package registry here serves:
// only what MapGenerator calls, written here from what it needs.
using System;

namespace TinkerWorX.AccidentalNoiseLibrary
{
	public enum FractalType { Multi }
	public enum BasisType { Simplex }
	public enum InterpolationType { Quintic }

	// A multiplicative multi-fractal of 4D simplex noise, scaled into [-1, 1]
	public class ImplicitFractal
	{
		const int Octaves = 6;
		static readonly double F4 = (Math.Sqrt (5) - 1) / 4, G4 = (5 - Math.Sqrt (5)) / 20;
		readonly int[] perm = new int[512];

		// Simplex noise needs no interpolation, so that argument changes nothing
		public ImplicitFractal (FractalType fractalType, BasisType basisType, InterpolationType interpolationType)
		{
			for (int i = 0; i < 256; i++)
				perm [i] = i;
			// A fixed seed gives the same map on every run
			new Random (1).Shuffle (perm.AsSpan (0, 256));
			Array.Copy (perm, 0, perm, 256, 256);
		}

		public double Get (double x, double y, double z, double w)
		{
			double product = 1, most = 1, amplitude = 1, frequency = 1;
			for (int octave = 0; octave < Octaves; octave++) {
				product *= 1 + amplitude * Simplex (x * frequency, y * frequency, z * frequency, w * frequency);
				most *= 1 + amplitude;
				amplitude /= 2;
				frequency *= 2;
			}
			// The product lies in [0, most]
			return product / most * 2 - 1;
		}

		double Simplex (double x, double y, double z, double w)
		{
			double[] p = { x, y, z, w }, d0 = new double[4], d = new double[4];
			int[] cell = new int[4], rank = new int[4];
			// Skew onto the simplex lattice, find the cell, then unskew its origin
			double skew = (x + y + z + w) * F4, unskew = 0;
			for (int a = 0; a < 4; a++) {
				cell [a] = (int)Math.Floor (p [a] + skew);
				unskew += cell [a] * G4;
			}
			for (int a = 0; a < 4; a++)
				d0 [a] = p [a] - cell [a] + unskew;
			// The corners step along the axes from the largest offset to the smallest
			for (int a = 0; a < 4; a++)
				for (int b = a + 1; b < 4; b++)
					rank [d0 [a] > d0 [b] ? a : b]++;
			double sum = 0;
			for (int corner = 0; corner < 5; corner++) {
				double falloff = 0.5, dot = 0;
				int hash = 0;
				for (int a = 3; a >= 0; a--) {
					int step = rank [a] >= 4 - corner ? 1 : 0;
					d [a] = d0 [a] - step + corner * G4;
					falloff -= d [a] * d [a];
					hash = perm [((cell [a] + step) & 255) + hash];
				}
				if (falloff <= 0)
					continue;
				// One of 32 gradients: one axis zero, the other three ±1
				for (int a = 0, bit = 0; a < 4; a++)
					if (a != (hash >> 3 & 3))
						dot += (hash >> bit++ & 1) == 0 ? d [a] : -d [a];
				sum += falloff * falloff * falloff * falloff * dot;
			}
			// Scaled so that the noise spans about [-1, 1]
			return 62 * sum;
		}
	}
}
