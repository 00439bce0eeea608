/*
 * Holds nine boolean checks; IsValid returns true only when every one is true, so any single false
 * flag makes it false.
 */
using UnityEngine;

public class BuyFeedback 
{
	public	bool	member_eligible;
	public	bool	has_character;
	public	bool	has_funds;
	public	bool	has_space;
	public	bool	character_chosen;
	public	bool	has_char_space;
	public	bool	is_redeemable;
	public	bool	meets_gender;
	public	bool	meets_level;

		public bool IsValid()
		{
		return member_eligible && has_character && has_funds && has_space && character_chosen && has_char_space && is_redeemable && meets_gender && meets_level;
	}
};
