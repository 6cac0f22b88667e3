/*
 * Holds one short constant of 100, named as a maximum extra size; the private constructor prevents
 * instances.
 */
namespace SEESpKitSRJobExecutor.Conversion.SECode
{
    public sealed class WAVEFORMATEXConstants
    {
        public const short MAX_WAVEFORMATEX_EXTRA_SIZE = 100;

		private WAVEFORMATEXConstants()
		{
		}
    }
}
