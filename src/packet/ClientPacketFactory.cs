/*
 * Supplies one shared factory for packets sent by the client; what it adds over PacketFactory is
 * the list of client packet type names. The constructor is private, so code outside the class
 * cannot create another instance, and the name list is rebuilt on every read of packet_type_names.
 */
namespace jalbenex.packet
{
	using System.Resources;

	public sealed class ClientPacketFactory : PacketFactory
	{
		/// <summary>
		/// Created during static initialization, so it exists before instance is first read.
		/// </summary>
		private static ClientPacketFactory _instance = new ClientPacketFactory();
		private ClientPacketFactory() { }

  	public static ClientPacketFactory instance { get { return _instance; } }

		/// <summary>
		/// Each entry must be the full namespace-qualified name of a type in jalbenex.clientpacket.
		/// A typo is not caught at compile time.
		/// </summary>
		protected sealed override string[] packet_type_names
		{
			get {
				// A new array is built on every access, so changing a returned array does not
				// change later results.
				return new string[] {
				  "jalbenex.clientpacket.Hello",
				  "jalbenex.clientpacket.TimeReporting",
					"jalbenex.clientpacket.Authenticate",
          "jalbenex.clientpacket.SelectCharacter",
					"jalbenex.clientpacket.GameLoaded",
					"jalbenex.clientpacket.MapLoaded",
					"jalbenex.clientpacket.SwitchRunning",
					"jalbenex.clientpacket.Move",
					"jalbenex.clientpacket.PlayerCharacterMenu",
					"jalbenex.clientpacket.Say",
					"jalbenex.clientpacket.SaveItem",
					"jalbenex.clientpacket.Equip",
					"jalbenex.clientpacket.CreateCharacter",
					"jalbenex.clientpacket.UnEquip",
					"jalbenex.clientpacket.AssignStatus",
					"jalbenex.clientpacket.AssignSkill",
					"jalbenex.clientpacket.UseSkill",
					"jalbenex.clientpacket.Talk",
					"jalbenex.clientpacket.Attack",
					"jalbenex.clientpacket.Warp",
					"jalbenex.clientpacket.Restart",
					"jalbenex.clientpacket.PickItem",
					"jalbenex.clientpacket.ThrowItem",
					"jalbenex.clientpacket.UseItem",
					"jalbenex.clientpacket.SellItem",
					"jalbenex.clientpacket.BuyItem",
					"jalbenex.clientpacket.TeamAction",
				};
			}
		}
	}
}
