/*
 * Maps packet ids to the parameterless constructors of the packet types that a subclass names,
 * then makes a new packet by id on request. make returns null for an unknown id.
 */
using System;
using System.Collections;
using System.Reflection;

namespace jalbenex.packet
{
	/// <summary>
	/// Summary description for PacketFactory.
	/// </summary>
	public abstract class PacketFactory 
	{
		private Hashtable _prototypes;

		protected abstract string[] packet_type_names
		{
			get;
		}

		protected PacketFactory()
		{
			_prototypes = new Hashtable();

			Type[] null_params = new Type[0];

			// packet_type_names is read here, before any subclass constructor body runs, so its
			// override must not depend on fields set there.
			foreach(string packet_type in packet_type_names) {

				Type t = Type.GetType(packet_type);
				ConstructorInfo ci = t.GetConstructor(null_params);
				Packet p = (Packet)ci.Invoke(null_params);

				p.init();

				// One instance is built and initialised to learn its id; only the constructor is
				// kept, so each make yields a new object.
				_prototypes[p.id] = ci;
			}
		}

		public Packet make(int id)
		{
			Type[] null_params = new Type[0];
			
			if(!_prototypes.ContainsKey(id))
				return null;

			ConstructorInfo ci = (ConstructorInfo)_prototypes[id];
			return (Packet)ci.Invoke(null_params);
		}
	}
}
