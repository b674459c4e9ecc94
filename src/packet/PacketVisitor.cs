using jalbenex.serverpacket;
using jalbenex.clientpacket;

namespace jalbenex.packet {
	/// <summary>
	/// Interface to resolve method process() being called by the packets,
	/// so that delivering this interface to the packet we can make its
	/// virtual method process() call any method 'visit'. Actually those
	/// visits are upon incoming packets... this interface is specially
	/// useful when processing all packets needs much of generic data.
	/// </summary>
	public interface PacketVisitor {

		#region ServerPackets
		/// <summary>
		/// Server packets: each packet class passes itself to the visit overload that matches its
		/// own type, so every packet type needs one method here.
		/// </summary>
		void visit(News p);

		void visit(Authentication p);

		void visit(CharacterStatus p);

		void visit(SkillsAvailable p);

		void visit(SkillsLevel p);

		void visit(Health p);

		void visit(Mana p);

		void visit(Weight p);

		void visit(LoadMap p);

		void visit(LoadGame p);

		void visit(Experience p);

		void visit(MoneyInHand p);

		void visit(MoneyInBank p);

		void visit(CharacterEntry p);

		void visit(CharacterProfile p);

		void visit(CharacterFinalStatus p);

		void visit(UnionInfo p);

		void visit(PlayerCharacterCount p);

		void visit(PlayerCharacterEntry p);

		void visit(CharacterPosition p);

		void visit(CharacterExit p);

		void visit(StatusFlag p);

		void visit(Chat1 p);

		void visit(Chat2 p);

		void visit(Chat3 p);

		void visit(Chat4 p);

		void visit(Chat5 p);

		void visit(Chat6 p);

		void visit(ItemInfo p);

		void visit(OutfitChange p);

		void visit(ItemEquiping p);

		void visit(ItemUnequiping p);

		void visit(StatusAssigning p);

		void visit(SkillAssigning p);

		void visit(SkillUsing p);

		void visit(SkillState p);

		void visit(OpenDialog p);
		void visit(CharacterHealth p);

		void visit(Attacking p);

		void visit(CharacterDeath p);

		void visit(ItemEntry p);

		void visit(ItemExit p);

		void visit(ItemPicking p);

		void visit(ItemTrading p);

		void visit(ItemSelling p);

		void visit(ItemUsing p);

		void visit(ItemThrowing p);

		void visit(TeamInfo p);

		void visit(TeamMember p);

		#endregion

		#region ClientPackets
		//client
		void visit(jalbenex.clientpacket.Hello p);

		/// <summary>
		/// Client packets: adding a new packet type means adding an overload here and implementing
		/// it in every visitor.
		/// </summary>
		void visit(TimeReporting p);

		void visit(Authenticate p);

		void visit(SelectCharacter p);

		void visit(GameLoaded p);

		void visit(MapLoaded p);

		void visit(SwitchRunning p);

		void visit(Move p);

		void visit(PlayerCharacterMenu p);

		void visit(Say p);

		void visit(SaveItem p);

		void visit(Equip p);

		void visit(CreateCharacter p);

		void visit(UnEquip p);

		void visit(AssignSkill p);

		void visit(AssignStatus p);

		void visit(UseSkill p);

		void visit(Talk p);

		void visit(Attack p);

		void visit(Warp p);

		void visit(Restart p);

		void visit(PickItem p);

		void visit(BuyItem p);

		void visit(SellItem p);

		void visit(UseItem p);

		void visit(ThrowItem p);

		void visit(TeamAction p);

		#endregion
	}
}
