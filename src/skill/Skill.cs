/*
 * Abstract base for skills. A subclass constructor sets the id, class, passive flag and assignable
 * level, and _effects maps each effect name to a table of per-level values. initialize, which
 * subclasses extend after calling the base, replaces those raw values with typed ones through
 * bind, so the tables must be filled before it runs. use and load are hooks for subclasses.
 */
using System;
using System.Collections;
using jalbenex.character;
using jalbenex.action;
using jalbenex.action.concrete;
using jalbenex.game;
using jalbenex.serverpacket;
using System.Reflection;
using System.Globalization;

namespace jalbenex.skill
{
	public abstract class Skill
	{
		public const int		SKILL_DELAY_DEFAULT = 1000;
		
		protected	int			_id;
		protected	int			_class;
		protected	bool		_passive;
		protected	int			_assignable_level;
		/// <summary>
		/// Maps an effect name to a Hashtable of int level to value; the effects getter returns
		/// this same instance rather than a copy.
		/// </summary>
		protected	Hashtable	_effects;
		
		public int				id					
		{	get {	return this._id;					}	}
		public int				class_id			
		{	get {	return this._class;					}	}
		public bool				passive				
		{	get {	return this._passive;				}	}
		public int				assignable_level	
		{	get {	return this._assignable_level;		}	}
		public Hashtable		effects
		{	get {	return this._effects;				}	}
		
		public virtual int		skill_delay			
		{	get {	return Skill.SKILL_DELAY_DEFAULT;	}	}
		
		public Skill()
		{
			this._effects = new Hashtable();
		}
		
		/// <summary>
		/// Shared keys are bound only when present, unlike the subclass binds, which assume their
		/// key exists.
		/// </summary>
		public virtual void initialize()
		{
			if(this._effects.ContainsKey("required_level"))
			{
				this.bind("System.Int32", "required_level");
			}
			
			if(this._effects.ContainsKey("time"))
			{
				this.bind("System.Int32", "time");
			}
			
			if(this._effects.ContainsKey("mp_cost"))
			{
				this.bind("System.Int32", "mp_cost");
			}
			
			if(this._effects.ContainsKey("points"))
			{
				this.bind("System.Int32", "points");
			}
			
			if(this._effects.ContainsKey("base_skill"))
			{
				this.bind("System.Int32", "base_skill");
			}
			
			if(this._effects.ContainsKey("range"))
			{
				this.bind("System.Double", "range");
			}

		}
		
		/// <summary>
		/// The defaults report false; every override shown here returns true.
		/// </summary>
		public virtual bool use(Player p, Character dst)
		{
			return false;
		}
		
		public virtual bool use(NonPlayerCharacter npc, Character dst)
		{
			return false;
		}
		
		public virtual void load(PlayerStatusCalculator psc, Player p)
		{
		}
		
		//	Implicit typing. typename has to be full class identifier!
		protected	void	bind(string typename, string parameters_name)
		{
			// Finds a public Parse(string, IFormatProvider) on the named type and replaces each
			// level's value with its result. A missing effect name or an unresolved type name
			// throws NullReferenceException, and text that Parse rejects surfaces from Invoke as a
			// TargetInvocationException.
			Hashtable			table;
			NumberFormatInfo	nfi;
			Type				type_of_intended_variable;
			Type[]				parameter_type;
			MethodInfo			method;
			ArrayList			list;
			string				expression;
			object[]			inputs;
			object				value;
			
			//	Get the association between the character's level and the parameter.
			table			= (Hashtable)this._effects[parameters_name];
			
			//	NumberFormatInfo for various purposes.
			nfi				= new NumberFormatInfo();
			// A fresh NumberFormatInfo is culture-independent, so parsing ignores the server's
			// culture.
			nfi.CurrencyDecimalSeparator = ".";
			
			//	The variable to be inserted in the effect table.
			type_of_intended_variable	= Type.GetType(typename);
			
			//	Parse method parameter types.
			parameter_type	= new Type[2]{Type.GetType("System.String"), Type.GetType("System.IFormatProvider")};
			
			//	Trick to use the real Double type with the 'Parse' property.
			method			= type_of_intended_variable.GetMethod("Parse", parameter_type);
			
			// Keys are copied because changing values while enumerating Keys throws; each key must
			// be an int. Example: {1: "0.15"} bound as System.Double becomes {1: 0.15}.
			list = new ArrayList(table.Keys);
			foreach(int y in list)
			{
				expression		= table[y].ToString();			
				inputs			= new object[]{expression, nfi};
				value			= method.Invoke(null, inputs);
				table[y]	= value;
			}
		}
	}
}
