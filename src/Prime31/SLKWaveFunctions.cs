/*
 * Wave shape choice stored as int: Sin is 0, and the rest count up implicitly to PerlinNoise at 6.
 */
namespace Prime31
{
	public enum SLKWaveFunctions : int
	{
		Sin = 0,
		
		Triangle,
		
		Square,
		
		SawTooth,
		
		IntertedSawTooth,
		
		Random,

		PerlinNoise
	}
}
