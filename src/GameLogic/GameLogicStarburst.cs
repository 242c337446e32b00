using System;

namespace GameLogic
{
	/// <summary>
	/// Starburst: a wild on the middle row expands over its reel, which stays wild for a respin in
	/// free-spin state; a new wild in the respin adds its reel and one more respin.
	/// </summary>
	public class GameLogicStarburst : GameLogicClassic
	{
		const int expand_row = 1;

		public GameLogicStarburst (Random random) : base (random)
		{
		}

		protected override void perform_for_freeze ()
		{
			bool is_respin = false;
			int [] syms = new int[row * col];
			for (int j = 0; j < col; j++) {
				bool is_frozen = is_freeze (j, expand_row);
				bool is_new = !is_frozen && get_sym (j, expand_row) == wild_sym;
				is_respin |= is_new;
				for (int i = 0; i < row; i++) {
					syms [i * col + j] = is_frozen || is_new ? wild_sym : -1;
				}// end for
			}// end for

			if (is_respin) {
				setFreezeList (syms);
				left_freespin++;
			} else {
				freeze_list.Clear ();
			}// end if
		}
	}// end GameLogicStarburst class
}// end namespace
