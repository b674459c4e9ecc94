/*
 * Active skill with id 25, class 2, assignable at level 20. initialize parses magic through
 * Extrema after the base keys, and use returns true without doing anything.
 */
using jalbenex.character;
using jalbenex.game;

namespace jalbenex.skill.concrete
{
	///	Useless.
	public sealed class SkillBindTentacle : Skill
	{
		public SkillBindTentacle()
		{
			this._class				= 2;
			this._id				= 25;
			this._passive			= false;
			this._assignable_level	= 20;
		}
		
		public override void initialize()
		{
			base.initialize();
			this.bind("jalbenex.skill.Extrema", "magic");	
		}		
		
		public override bool use(Player p, Character dst)
		{
			return true;
		}
	}
}
