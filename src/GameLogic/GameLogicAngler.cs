using System;

namespace GameLogic
{
	/// <summary>
	/// Angler: a wild that lands stays frozen on its cell for the next freeze_turns spins and is
	/// then released.
	/// </summary>
	public class GameLogicAngler : GameLogicClassic
	{
		const int freeze_turns = 2;

		int [] freeze_left;

		public GameLogicAngler (Random random) : base (random)
		{
		}

		protected override void init_param ()
		{
			base.init_param ();
			freeze_left = new int[row * col];
		}

		protected override void perform_for_freeze ()
		{
			int [] syms = new int[row * col];
			for (int i = 0, k = 0; i < row; i++) {
				for (int j = 0; j < col; j++, k++) {
					if (freeze_left [k] > 0) {
						freeze_left [k]--;
					} else if (get_sym (j, i) == wild_sym) {
						freeze_left [k] = freeze_turns;
					}// end if
					syms [k] = freeze_left [k] > 0 ? wild_sym : -1;
				}// end for
			}// end for
			setFreezeList (syms);
		}
	}// end GameLogicAngler class
}// end namespace
