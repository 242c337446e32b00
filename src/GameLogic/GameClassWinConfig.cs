/*
 * Per-class settings for the win classes: one int each for six classes, then average amounts and
 * percentages that also cover free spins and normal wins. All fields are public and zero by
 * default.
 */
namespace GameLogic
{
	public struct GameClassWinConfig
	{
		public int cwSmall;

		public int cwMedium;

		public int cwBig;

		public int cwExtraBig;

		public int cwUltraBig;

		public int cw5OfKind;

		public double avgSmall;

		public double avgMedium;

		public double avgBig;

		public double avgExtraBig;

		public double avgUltraBig;

		public double avg5OfKind;

		public double avgFreespin;

		public double avgNormal;

		public double percSmall;

		public double percMedium;

		public double percBig;

		public double percExtraBig;

		public double percUltraBig;

		public double perc5OfKind;

		public double percFreespin;

		public double percNormal;
	}
}
